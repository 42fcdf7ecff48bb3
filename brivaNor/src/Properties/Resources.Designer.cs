namespace brivaNor.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("brivaNor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AlreadyRunning {
            get {
                return ResourceManager.GetString("AlreadyRunning", resourceCulture);
            }
        }
        
        internal static string Changes {
            get {
                return ResourceManager.GetString("Changes", resourceCulture);
            }
        }
        
        internal static string CheckingForChanges {
            get {
                return ResourceManager.GetString("CheckingForChanges", resourceCulture);
            }
        }
        
        internal static string CheckingLock {
            get {
                return ResourceManager.GetString("CheckingLock", resourceCulture);
            }
        }
        
        internal static string CheckingVersion {
            get {
                return ResourceManager.GetString("CheckingVersion", resourceCulture);
            }
        }
        
        internal static string CloseApplications {
            get {
                return ResourceManager.GetString("CloseApplications", resourceCulture);
            }
        }
        
        internal static string ConnectionException {
            get {
                return ResourceManager.GetString("ConnectionException", resourceCulture);
            }
        }
        
        internal static string CreatingLocalFolders {
            get {
                return ResourceManager.GetString("CreatingLocalFolders", resourceCulture);
            }
        }
        
        internal static string CreatingTempFolders {
            get {
                return ResourceManager.GetString("CreatingTempFolders", resourceCulture);
            }
        }
        
        internal static string DeletingObsoleteFiles {
            get {
                return ResourceManager.GetString("DeletingObsoleteFiles", resourceCulture);
            }
        }
        
        internal static string DeletingObsoleteFolders {
            get {
                return ResourceManager.GetString("DeletingObsoleteFolders", resourceCulture);
            }
        }
        
        internal static string DeletingTempPath {
            get {
                return ResourceManager.GetString("DeletingTempPath", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        internal static string Exiting {
            get {
                return ResourceManager.GetString("Exiting", resourceCulture);
            }
        }
        
        internal static string ForbiddenException {
            get {
                return ResourceManager.GetString("ForbiddenException", resourceCulture);
            }
        }
        
        internal static string InstallingFiles {
            get {
                return ResourceManager.GetString("InstallingFiles", resourceCulture);
            }
        }
        
        internal static string LogNotFound {
            get {
                return ResourceManager.GetString("LogNotFound", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon Logo {
            get {
                object obj = ResourceManager.GetObject("Logo", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon LogoDownload {
            get {
                object obj = ResourceManager.GetObject("LogoDownload", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon LogoSuccess {
            get {
                object obj = ResourceManager.GetObject("LogoSuccess", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon LogoWarning {
            get {
                object obj = ResourceManager.GetObject("LogoWarning", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string OpenLogFile {
            get {
                return ResourceManager.GetString("OpenLogFile", resourceCulture);
            }
        }
        
        internal static string PendingAddin {
            get {
                return ResourceManager.GetString("PendingAddin", resourceCulture);
            }
        }
        
        internal static string PendingFiles {
            get {
                return ResourceManager.GetString("PendingFiles", resourceCulture);
            }
        }
        
        internal static string Product {
            get {
                return ResourceManager.GetString("Product", resourceCulture);
            }
        }
        
        internal static string StartingSync {
            get {
                return ResourceManager.GetString("StartingSync", resourceCulture);
            }
        }
        
        internal static string SyncCancelled {
            get {
                return ResourceManager.GetString("SyncCancelled", resourceCulture);
            }
        }
        
        internal static string SyncLocked {
            get {
                return ResourceManager.GetString("SyncLocked", resourceCulture);
            }
        }
        
        internal static string SyncNotAvailable {
            get {
                return ResourceManager.GetString("SyncNotAvailable", resourceCulture);
            }
        }
        
        internal static string SyncNow {
            get {
                return ResourceManager.GetString("SyncNow", resourceCulture);
            }
        }
        
        internal static string SyncSuccess {
            get {
                return ResourceManager.GetString("SyncSuccess", resourceCulture);
            }
        }
        
        internal static string ToolTip {
            get {
                return ResourceManager.GetString("ToolTip", resourceCulture);
            }
        }
        
        internal static string UnexpectedError {
            get {
                return ResourceManager.GetString("UnexpectedError", resourceCulture);
            }
        }
        
        internal static string UnknownStatus {
            get {
                return ResourceManager.GetString("UnknownStatus", resourceCulture);
            }
        }
        
        internal static string VersionTooNew {
            get {
                return ResourceManager.GetString("VersionTooNew", resourceCulture);
            }
        }
        
        internal static string VersionTooOld {
            get {
                return ResourceManager.GetString("VersionTooOld", resourceCulture);
            }
        }
    }
}
