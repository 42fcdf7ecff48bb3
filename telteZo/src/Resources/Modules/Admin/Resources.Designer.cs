namespace telteZo.Resources.Modules.Admin {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class TagInspectorForm {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TagInspectorForm() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("telteZo.Resources.Modules.Admin.TagInspectorForm", typeof(TagInspectorForm).Assembly);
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
        
        internal static string Actions_Text {
            get {
                return ResourceManager.GetString("Actions_Text", resourceCulture);
            }
        }
        
        internal static string AddButton_Text {
            get {
                return ResourceManager.GetString("AddButton_Text", resourceCulture);
            }
        }
        
        internal static string CloseButton_Text {
            get {
                return ResourceManager.GetString("CloseButton_Text", resourceCulture);
            }
        }
        
        internal static string CollapseAllButton_Text {
            get {
                return ResourceManager.GetString("CollapseAllButton_Text", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteAllPresentation {
            get {
                return ResourceManager.GetString("ConfirmDeleteAllPresentation", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteAllSelection {
            get {
                return ResourceManager.GetString("ConfirmDeleteAllSelection", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteSelectedShapes {
            get {
                return ResourceManager.GetString("ConfirmDeleteSelectedShapes", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteSelectedTags {
            get {
                return ResourceManager.GetString("ConfirmDeleteSelectedTags", resourceCulture);
            }
        }
        
        internal static string CustomLayout {
            get {
                return ResourceManager.GetString("CustomLayout", resourceCulture);
            }
        }
        
        internal static string DeleteAllTagsButton_Text {
            get {
                return ResourceManager.GetString("DeleteAllTagsButton_Text", resourceCulture);
            }
        }
        
        internal static string DeleteSelectedShapesButton_Text {
            get {
                return ResourceManager.GetString("DeleteSelectedShapesButton_Text", resourceCulture);
            }
        }
        
        internal static string DeleteSelectedTagsButton_Text {
            get {
                return ResourceManager.GetString("DeleteSelectedTagsButton_Text", resourceCulture);
            }
        }
        
        internal static string Design {
            get {
                return ResourceManager.GetString("Design", resourceCulture);
            }
        }
        
        internal static string Designs {
            get {
                return ResourceManager.GetString("Designs", resourceCulture);
            }
        }
        
        internal static string ErrorScanningForTags {
            get {
                return ResourceManager.GetString("ErrorScanningForTags", resourceCulture);
            }
        }
        
        internal static string ExpandAllButton_Text {
            get {
                return ResourceManager.GetString("ExpandAllButton_Text", resourceCulture);
            }
        }
        
        internal static string Form_Text {
            get {
                return ResourceManager.GetString("Form_Text", resourceCulture);
            }
        }
        
        internal static string GroupItem {
            get {
                return ResourceManager.GetString("GroupItem", resourceCulture);
            }
        }
        
        internal static string Heading_Text {
            get {
                return ResourceManager.GetString("Heading_Text", resourceCulture);
            }
        }
        
        internal static string NameLabel_Text {
            get {
                return ResourceManager.GetString("NameLabel_Text", resourceCulture);
            }
        }
        
        internal static string NoTagsFound {
            get {
                return ResourceManager.GetString("NoTagsFound", resourceCulture);
            }
        }
        
        internal static string ObjectType_Caption {
            get {
                return ResourceManager.GetString("ObjectType_Caption", resourceCulture);
            }
        }
        
        internal static string Presentation {
            get {
                return ResourceManager.GetString("Presentation", resourceCulture);
            }
        }
        
        internal static string Selection {
            get {
                return ResourceManager.GetString("Selection", resourceCulture);
            }
        }
        
        internal static string Shape {
            get {
                return ResourceManager.GetString("Shape", resourceCulture);
            }
        }
        
        internal static string Slide {
            get {
                return ResourceManager.GetString("Slide", resourceCulture);
            }
        }
        
        internal static string SlideNo {
            get {
                return ResourceManager.GetString("SlideNo", resourceCulture);
            }
        }
        
        internal static string Slides {
            get {
                return ResourceManager.GetString("Slides", resourceCulture);
            }
        }
        
        internal static string TagName_Caption {
            get {
                return ResourceManager.GetString("TagName_Caption", resourceCulture);
            }
        }
        
        internal static string TagValue_Caption {
            get {
                return ResourceManager.GetString("TagValue_Caption", resourceCulture);
            }
        }
        
        internal static string ValueLabel_Text {
            get {
                return ResourceManager.GetString("ValueLabel_Text", resourceCulture);
            }
        }
    }
}
namespace telteZo.Resources.Modules.Zoom {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Zoom {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Zoom() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("telteZo.Resources.Modules.Zoom.Zoom", typeof(Zoom).Assembly);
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
        
        internal static global::System.Drawing.Bitmap CleanZoom_Image {
            get {
                object obj = ResourceManager.GetObject("CleanZoom_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string CleanZoom_Label {
            get {
                return ResourceManager.GetString("CleanZoom_Label", resourceCulture);
            }
        }
        
        internal static string CleanZoom_ToolTipText {
            get {
                return ResourceManager.GetString("CleanZoom_ToolTipText", resourceCulture);
            }
        }
        
        internal static string CleanZoom_ToolTipTitle {
            get {
                return ResourceManager.GetString("CleanZoom_ToolTipTitle", resourceCulture);
            }
        }
        
        internal static string HasShapeSelection_InvalidSelection {
            get {
                return ResourceManager.GetString("HasShapeSelection_InvalidSelection", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap InsertZoomFill_Image {
            get {
                object obj = ResourceManager.GetObject("InsertZoomFill_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string InsertZoomFill_Label {
            get {
                return ResourceManager.GetString("InsertZoomFill_Label", resourceCulture);
            }
        }
        
        internal static string InsertZoomFill_ToolTipText {
            get {
                return ResourceManager.GetString("InsertZoomFill_ToolTipText", resourceCulture);
            }
        }
        
        internal static string InsertZoomFill_ToolTipTitle {
            get {
                return ResourceManager.GetString("InsertZoomFill_ToolTipTitle", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap InsertZoomLines_Image {
            get {
                object obj = ResourceManager.GetObject("InsertZoomLines_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string InsertZoomLines_Label {
            get {
                return ResourceManager.GetString("InsertZoomLines_Label", resourceCulture);
            }
        }
        
        internal static string InsertZoomLines_ToolTipText {
            get {
                return ResourceManager.GetString("InsertZoomLines_ToolTipText", resourceCulture);
            }
        }
        
        internal static string InsertZoomLines_ToolTipTitle {
            get {
                return ResourceManager.GetString("InsertZoomLines_ToolTipTitle", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap UpdateZoom_Image {
            get {
                object obj = ResourceManager.GetObject("UpdateZoom_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string UpdateZoom_Label {
            get {
                return ResourceManager.GetString("UpdateZoom_Label", resourceCulture);
            }
        }
        
        internal static string UpdateZoom_ToolTipText {
            get {
                return ResourceManager.GetString("UpdateZoom_ToolTipText", resourceCulture);
            }
        }
        
        internal static string UpdateZoom_ToolTipTitle {
            get {
                return ResourceManager.GetString("UpdateZoom_ToolTipTitle", resourceCulture);
            }
        }
    }
}
namespace telteZo.Resources.Modules.WaterfallWizard {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class WaterfallWizard {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal WaterfallWizard() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("telteZo.Resources.Modules.WaterfallWizard.WaterfallWizard", typeof(WaterfallWizard).Assembly);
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
        
        internal static global::System.Drawing.Bitmap AddCAGR_Image {
            get {
                object obj = ResourceManager.GetObject("AddCAGR_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap AddLevelDifferenceArrow_Image {
            get {
                object obj = ResourceManager.GetObject("AddLevelDifferenceArrow_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap AddTotalDifferenceArrow_Image {
            get {
                object obj = ResourceManager.GetObject("AddTotalDifferenceArrow_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Axes_Image {
            get {
                object obj = ResourceManager.GetObject("Axes_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string AxisTitleDefault {
            get {
                return ResourceManager.GetString("AxisTitleDefault", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap BuildDown_Image {
            get {
                object obj = ResourceManager.GetObject("BuildDown_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string BuildDown_Label {
            get {
                return ResourceManager.GetString("BuildDown_Label", resourceCulture);
            }
        }
        
        internal static string BuildDown_ToolTipText {
            get {
                return ResourceManager.GetString("BuildDown_ToolTipText", resourceCulture);
            }
        }
        
        internal static string BuildDown_ToolTipTitle {
            get {
                return ResourceManager.GetString("BuildDown_ToolTipTitle", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap BuildUp_Image {
            get {
                object obj = ResourceManager.GetObject("BuildUp_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string BuildUp_Label {
            get {
                return ResourceManager.GetString("BuildUp_Label", resourceCulture);
            }
        }
        
        internal static string BuildUp_ToolTipText {
            get {
                return ResourceManager.GetString("BuildUp_ToolTipText", resourceCulture);
            }
        }
        
        internal static string BuildUp_ToolTipTitle {
            get {
                return ResourceManager.GetString("BuildUp_ToolTipTitle", resourceCulture);
            }
        }
        
        internal static string CheckButton_Bold {
            get {
                return ResourceManager.GetString("CheckButton_Bold", resourceCulture);
            }
        }
        
        internal static string CheckButton_Italic {
            get {
                return ResourceManager.GetString("CheckButton_Italic", resourceCulture);
            }
        }
        
        internal static string CheckButton_Underline {
            get {
                return ResourceManager.GetString("CheckButton_Underline", resourceCulture);
            }
        }
        
        internal static string CM_AddLegend {
            get {
                return ResourceManager.GetString("CM_AddLegend", resourceCulture);
            }
        }
        
        internal static string CM_Axes {
            get {
                return ResourceManager.GetString("CM_Axes", resourceCulture);
            }
        }
        
        internal static string CM_Axis {
            get {
                return ResourceManager.GetString("CM_Axis", resourceCulture);
            }
        }
        
        internal static string CM_AxisAxisTitle {
            get {
                return ResourceManager.GetString("CM_AxisAxisTitle", resourceCulture);
            }
        }
        
        internal static string CM_AxisGridlines {
            get {
                return ResourceManager.GetString("CM_AxisGridlines", resourceCulture);
            }
        }
        
        internal static string CM_AxisLabels {
            get {
                return ResourceManager.GetString("CM_AxisLabels", resourceCulture);
            }
        }
        
        internal static string CM_AxisMajorTickMark {
            get {
                return ResourceManager.GetString("CM_AxisMajorTickMark", resourceCulture);
            }
        }
        
        internal static string CM_AxisMinorTickMark {
            get {
                return ResourceManager.GetString("CM_AxisMinorTickMark", resourceCulture);
            }
        }
        
        internal static string CM_AxisTitle {
            get {
                return ResourceManager.GetString("CM_AxisTitle", resourceCulture);
            }
        }
        
        internal static string CM_AxisTitleOrientation {
            get {
                return ResourceManager.GetString("CM_AxisTitleOrientation", resourceCulture);
            }
        }
        
        internal static string CM_CagrDifferenceArrow {
            get {
                return ResourceManager.GetString("CM_CagrDifferenceArrow", resourceCulture);
            }
        }
        
        internal static string CM_CategoryAxis {
            get {
                return ResourceManager.GetString("CM_CategoryAxis", resourceCulture);
            }
        }
        
        internal static string CM_ChangeChartToBar {
            get {
                return ResourceManager.GetString("CM_ChangeChartToBar", resourceCulture);
            }
        }
        
        internal static string CM_ChangeChartToColumn {
            get {
                return ResourceManager.GetString("CM_ChangeChartToColumn", resourceCulture);
            }
        }
        
        internal static string CM_Delete {
            get {
                return ResourceManager.GetString("CM_Delete", resourceCulture);
            }
        }
        
        internal static string CM_DeleteLegend {
            get {
                return ResourceManager.GetString("CM_DeleteLegend", resourceCulture);
            }
        }
        
        internal static string CM_Edit {
            get {
                return ResourceManager.GetString("CM_Edit", resourceCulture);
            }
        }
        
        internal static string CM_EditData {
            get {
                return ResourceManager.GetString("CM_EditData", resourceCulture);
            }
        }
        
        internal static string CM_Gridlines {
            get {
                return ResourceManager.GetString("CM_Gridlines", resourceCulture);
            }
        }
        
        internal static string CM_GridlinesMajor {
            get {
                return ResourceManager.GetString("CM_GridlinesMajor", resourceCulture);
            }
        }
        
        internal static string CM_GridlinesMinor {
            get {
                return ResourceManager.GetString("CM_GridlinesMinor", resourceCulture);
            }
        }
        
        internal static string CM_GridlinesNo {
            get {
                return ResourceManager.GetString("CM_GridlinesNo", resourceCulture);
            }
        }
        
        internal static string CM_Labels {
            get {
                return ResourceManager.GetString("CM_Labels", resourceCulture);
            }
        }
        
        internal static string CM_LabelsAdd {
            get {
                return ResourceManager.GetString("CM_LabelsAdd", resourceCulture);
            }
        }
        
        internal static string CM_LabelsAddAll {
            get {
                return ResourceManager.GetString("CM_LabelsAddAll", resourceCulture);
            }
        }
        
        internal static string CM_LabelsAutoPosition {
            get {
                return ResourceManager.GetString("CM_LabelsAutoPosition", resourceCulture);
            }
        }
        
        internal static string CM_LabelsDeleteAll {
            get {
                return ResourceManager.GetString("CM_LabelsDeleteAll", resourceCulture);
            }
        }
        
        internal static string CM_LevelDifferenceArrow {
            get {
                return ResourceManager.GetString("CM_LevelDifferenceArrow", resourceCulture);
            }
        }
        
        internal static string CM_LineValueArrow {
            get {
                return ResourceManager.GetString("CM_LineValueArrow", resourceCulture);
            }
        }
        
        internal static string CM_Plus_Abs {
            get {
                return ResourceManager.GetString("CM_Plus_Abs", resourceCulture);
            }
        }
        
        internal static string CM_Plus_AbsProc {
            get {
                return ResourceManager.GetString("CM_Plus_AbsProc", resourceCulture);
            }
        }
        
        internal static string CM_Plus_AbsProcWrap {
            get {
                return ResourceManager.GetString("CM_Plus_AbsProcWrap", resourceCulture);
            }
        }
        
        internal static string CM_Plus_Proc {
            get {
                return ResourceManager.GetString("CM_Plus_Proc", resourceCulture);
            }
        }
        
        internal static string CM_Plus_ProcAbs {
            get {
                return ResourceManager.GetString("CM_Plus_ProcAbs", resourceCulture);
            }
        }
        
        internal static string CM_Plus_ProcAbsWrap {
            get {
                return ResourceManager.GetString("CM_Plus_ProcAbsWrap", resourceCulture);
            }
        }
        
        internal static string CM_ResetLayout {
            get {
                return ResourceManager.GetString("CM_ResetLayout", resourceCulture);
            }
        }
        
        internal static string CM_Reverse {
            get {
                return ResourceManager.GetString("CM_Reverse", resourceCulture);
            }
        }
        
        internal static string CM_SetColor {
            get {
                return ResourceManager.GetString("CM_SetColor", resourceCulture);
            }
        }
        
        internal static string CM_SetColorSchemes {
            get {
                return ResourceManager.GetString("CM_SetColorSchemes", resourceCulture);
            }
        }
        
        internal static string CM_SetDataPointColor {
            get {
                return ResourceManager.GetString("CM_SetDataPointColor", resourceCulture);
            }
        }
        
        internal static string CM_SetSeriesColor {
            get {
                return ResourceManager.GetString("CM_SetSeriesColor", resourceCulture);
            }
        }
        
        internal static string CM_SetSeriesText {
            get {
                return ResourceManager.GetString("CM_SetSeriesText", resourceCulture);
            }
        }
        
        internal static string CM_TickMarkCross {
            get {
                return ResourceManager.GetString("CM_TickMarkCross", resourceCulture);
            }
        }
        
        internal static string CM_TickMarkInside {
            get {
                return ResourceManager.GetString("CM_TickMarkInside", resourceCulture);
            }
        }
        
        internal static string CM_TickMarkNone {
            get {
                return ResourceManager.GetString("CM_TickMarkNone", resourceCulture);
            }
        }
        
        internal static string CM_TickMarkOutside {
            get {
                return ResourceManager.GetString("CM_TickMarkOutside", resourceCulture);
            }
        }
        
        internal static string CM_TotalDifferenceArrow {
            get {
                return ResourceManager.GetString("CM_TotalDifferenceArrow", resourceCulture);
            }
        }
        
        internal static string CM_TotalLabelDelete {
            get {
                return ResourceManager.GetString("CM_TotalLabelDelete", resourceCulture);
            }
        }
        
        internal static string CM_TotalLabels {
            get {
                return ResourceManager.GetString("CM_TotalLabels", resourceCulture);
            }
        }
        
        internal static string CM_TotalLabelsAdd {
            get {
                return ResourceManager.GetString("CM_TotalLabelsAdd", resourceCulture);
            }
        }
        
        internal static string CM_TotalLabelsAddAll {
            get {
                return ResourceManager.GetString("CM_TotalLabelsAddAll", resourceCulture);
            }
        }
        
        internal static string CM_TotalLabelsDeleteAll {
            get {
                return ResourceManager.GetString("CM_TotalLabelsDeleteAll", resourceCulture);
            }
        }
        
        internal static string CM_UpdateLayout {
            get {
                return ResourceManager.GetString("CM_UpdateLayout", resourceCulture);
            }
        }
        
        internal static string CM_ValuesAxis {
            get {
                return ResourceManager.GetString("CM_ValuesAxis", resourceCulture);
            }
        }
        
        internal static string ColorPicker_Text {
            get {
                return ResourceManager.GetString("ColorPicker_Text", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteCagrDiffArrow {
            get {
                return ResourceManager.GetString("ConfirmDeleteCagrDiffArrow", resourceCulture);
            }
        }
        
        internal static string ConfirmDeletelDiffArrows {
            get {
                return ResourceManager.GetString("ConfirmDeletelDiffArrows", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteLevelDiffArrow {
            get {
                return ResourceManager.GetString("ConfirmDeleteLevelDiffArrow", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteLineValueArrow {
            get {
                return ResourceManager.GetString("ConfirmDeleteLineValueArrow", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteLineValueArrows {
            get {
                return ResourceManager.GetString("ConfirmDeleteLineValueArrows", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteSelectedAxisLabels {
            get {
                return ResourceManager.GetString("ConfirmDeleteSelectedAxisLabels", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteSelectedAxisTitle {
            get {
                return ResourceManager.GetString("ConfirmDeleteSelectedAxisTitle", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteSelectedLabel {
            get {
                return ResourceManager.GetString("ConfirmDeleteSelectedLabel", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteSelectedLabels {
            get {
                return ResourceManager.GetString("ConfirmDeleteSelectedLabels", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteSelectedLegend {
            get {
                return ResourceManager.GetString("ConfirmDeleteSelectedLegend", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteSelectedTotalLabels {
            get {
                return ResourceManager.GetString("ConfirmDeleteSelectedTotalLabels", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteTotalDiffArrow {
            get {
                return ResourceManager.GetString("ConfirmDeleteTotalDiffArrow", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteWaterfall {
            get {
                return ResourceManager.GetString("ConfirmDeleteWaterfall", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap ConvertBarColumn_Image {
            get {
                object obj = ResourceManager.GetObject("ConvertBarColumn_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Delete_Image {
            get {
                object obj = ResourceManager.GetObject("Delete_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap EditData_Image {
            get {
                object obj = ResourceManager.GetObject("EditData_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Execute_WaterfallNotConfigured {
            get {
                return ResourceManager.GetString("Execute_WaterfallNotConfigured", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Labels_Image {
            get {
                object obj = ResourceManager.GetObject("Labels_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Legend_Series {
            get {
                return ResourceManager.GetString("Legend_Series", resourceCulture);
            }
        }
        
        internal static string ProgressPanel_Description {
            get {
                return ResourceManager.GetString("ProgressPanel_Description", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Subscript {
            get {
                object obj = ResourceManager.GetObject("Subscript", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Superscript {
            get {
                object obj = ResourceManager.GetObject("Superscript", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Tooltip_EditData {
            get {
                return ResourceManager.GetString("Tooltip_EditData", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap TotalLabels_Image {
            get {
                object obj = ResourceManager.GetObject("TotalLabels_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ValueLine_Image {
            get {
                object obj = ResourceManager.GetObject("ValueLine_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
