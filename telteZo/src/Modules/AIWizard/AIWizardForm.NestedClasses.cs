/*
 * Holds the AIWizardForm's shared resource lookup, two caret-scroll helpers, a custom overlay
 * painter and a record of one wizard call's inputs and result. The record turns its fields into
 * localized tooltip texts. It reads the labels through the class-wide resources manager, so the
 * tooltip wording comes from the resource files.
 */
using System;
using System.Drawing;
using DevExpress.XtraSplashScreen;
using telteZo.Resources;

namespace telteZo.Modules.AIWizard
{
    public partial class AIWizardForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Static, so one resource manager serves every form instance and also the nested
        /// AIWizardCallValues, whose tooltip properties read their labels through it.
        /// </summary>
        private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.AIWizard.AIWizardForm));

        private static int tokenCount = 0;

        private void ScrollResultText()
        {
            ResultText.ScrollToCaret(0.95f);
        }

        private void ScrollResultTextAgain()
        {
            ResultText.ScrollToCaret(0.95f);
        }

        #region "class"

        private class CustomOverlayPainter : OverlayWindowPainterBase
        {
            private static readonly Font drawFont = new Font("Tahoma", 18);
            /// <summary>
            /// Setting Handled to true stops the default overlay drawing, so only the background is
            /// painted; the anti-alias hint is set on the cache before that drawing.
            /// </summary>
            protected override void Draw(OverlayWindowCustomDrawContext context)
            {
                context.Handled = true;
                context.DrawArgs.Cache.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                context.DrawBackground();
            }
        }

        /// <summary>
        /// Plain public fields filled by the caller with the settings of one call and its Result;
        /// nothing here checks them, and the Supports flags decide which values reach the tooltip.
        /// </summary>
        private class AIWizardCallValues
        {
            public string UserPrompt;

            public string ModelDeploymentName;

            public string ReasoningEffort;

            public bool SupportsReasoning;

            public string Verbosity;

            public bool SupportsVerbosity;

            public string Temperature;

            public bool SupportsTemperature;

            public string Result;

            /// <summary>
            /// Each tooltip line is a label followed by its value in bold tags; a label X with
            /// value Y gives "X: &lt;b&gt;Y&lt;/b&gt;".
            /// </summary>
            private string toolTipLineTemplate = "{0}: <b>{1}</b>";

            public string ToolTipTitle { get { return resources.GetString("Result_ToolTip_Title_Text"); } }
            public string ToolTipUserPromptText
            {
                get {
                    return string.Empty
                      + string.Format(toolTipLineTemplate, resources.GetString("Result_ToolTip_UserPrompt_Text"), UserPrompt); }
            }
            public string ToolTipParametersText
            {
                get 
                {
                    string title = string.Empty;
                    title += string.Format(toolTipLineTemplate, resources.GetString("Result_ToolTip_ModelDeployment_Text"), ModelDeploymentName);
                    // Reasoning and verbosity take precedence: temperature is listed only when
                    // neither is supported. With SupportsReasoning and SupportsTemperature both
                    // true, the result is the model line plus the reasoning line. With no flag
                    // set, just the model line is returned, and lines are joined with
                    // Environment.NewLine.
                    if (SupportsReasoning || SupportsVerbosity)
                    {
                        if (SupportsReasoning)
                        {
                            title += Environment.NewLine + string.Format(toolTipLineTemplate, resources.GetString("Result_ToolTip_ReasoningEffort_Text"), ReasoningEffort); ;
                        }
                        if (SupportsVerbosity)
                        {
                            title += Environment.NewLine + string.Format(toolTipLineTemplate, resources.GetString("Result_ToolTip_Verbosity_Text"), Verbosity); ;
                        }
                    }else if (SupportsTemperature) 
                    {
                        title += Environment.NewLine + string.Format(toolTipLineTemplate, resources.GetString("Result_ToolTip_Temperature_Text"), Temperature); ;
                    }
                    return title;
                }
            }
        }

        #endregion
    }
}
