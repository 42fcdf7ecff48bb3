namespace telteZo.Resources.Ribbon
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RibbonManager {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RibbonManager() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("telteZo.Resources.Ribbon.RibbonManager", typeof(RibbonManager).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap check {
            get {
                object obj = ResourceManager.GetObject("check", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ee_0001_Label {
            get {
                return ResourceManager.GetString("ee_0001_Label", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ee_1001_Image {
            get {
                object obj = ResourceManager.GetObject("ee_1001_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ee_1001_Label {
            get {
                return ResourceManager.GetString("ee_1001_Label", resourceCulture);
            }
        }
        
        internal static string ee_1001_SuperTip {
            get {
                return ResourceManager.GetString("ee_1001_SuperTip", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ee_1002_Image {
            get {
                object obj = ResourceManager.GetObject("ee_1002_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ee_1002_Label {
            get {
                return ResourceManager.GetString("ee_1002_Label", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ee_1003_Image {
            get {
                object obj = ResourceManager.GetObject("ee_1003_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ee_1003_Label {
            get {
                return ResourceManager.GetString("ee_1003_Label", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ee_1004_Image {
            get {
                object obj = ResourceManager.GetObject("ee_1004_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ee_1004_Label {
            get {
                return ResourceManager.GetString("ee_1004_Label", resourceCulture);
            }
        }
        
        internal static string ee_1004_SuperTip {
            get {
                return ResourceManager.GetString("ee_1004_SuperTip", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ee_1005_Image {
            get {
                object obj = ResourceManager.GetObject("ee_1005_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ee_1005_Label {
            get {
                return ResourceManager.GetString("ee_1005_Label", resourceCulture);
            }
        }
        
        internal static string ee_1006_Label {
            get {
                return ResourceManager.GetString("ee_1006_Label", resourceCulture);
            }
        }
        
        internal static string ee_1007_Label {
            get {
                return ResourceManager.GetString("ee_1007_Label", resourceCulture);
            }
        }
        
        internal static string ee_1008_Label {
            get {
                return ResourceManager.GetString("ee_1008_Label", resourceCulture);
            }
        }
        
        internal static string ee_1009_Label {
            get {
                return ResourceManager.GetString("ee_1009_Label", resourceCulture);
            }
        }
        
        internal static string ee_1010_Label {
            get {
                return ResourceManager.GetString("ee_1010_Label", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ee_1011_Image {
            get {
                object obj = ResourceManager.GetObject("ee_1011_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ee_1011_Label {
            get {
                return ResourceManager.GetString("ee_1011_Label", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ee_1012_de_Image {
            get {
                object obj = ResourceManager.GetObject("ee_1012_de_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ee_1012_en_Image {
            get {
                object obj = ResourceManager.GetObject("ee_1012_en_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ee_1012_es_Image {
            get {
                object obj = ResourceManager.GetObject("ee_1012_es_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ee_1012_fr_Image {
            get {
                object obj = ResourceManager.GetObject("ee_1012_fr_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ee_1012_Label {
            get {
                return ResourceManager.GetString("ee_1012_Label", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ee_1012_zh_Image {
            get {
                object obj = ResourceManager.GetObject("ee_1012_zh_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ee_1013_Label {
            get {
                return ResourceManager.GetString("ee_1013_Label", resourceCulture);
            }
        }
    }
}
