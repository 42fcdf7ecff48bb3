/*
 * Holds the design-check state for one PowerPoint document window: the rules read from the current
 * style's Check.xml, the selected profile, the findings and the analysed model. Only the window
 * handle is kept, so Window, Presentation and View look up fresh COM objects on every read.
 * Presentation and View release the window wrapper and hand back an object the caller must release
 * itself. The constructor loads the profile and rules, then moves a slide-only view to normal view
 * and records the view type so RestoreView can return to it. Dispose releases the findings and the
 * model.
 */
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using telteZo.Styles;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml;

namespace telteZo.Modules.DesignChecker
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public class CheckInstance : IDisposable
    {
        public const string CHECK_XML = "Check.xml";

        private CheckTaskPane tp;
        private PpViewType viewType;

        /// <summary>
        /// Native window handle; every COM lookup goes through it instead of a stored window
        /// object.
        /// </summary>
        public int HWND { get; private set; }

        public bool HideRules { get; private set; }

        public DocumentWindow Window
        {
            get { return PowerPointHelpers.GetWindowByHandle(HWND); }
        }

        public Presentation Presentation
        {
            get
            {
                var window = Window;
                var presentation = window.Presentation;
                Marshal.ReleaseComObject(window);
                return presentation;
            }
        }

        public View View
        {
            get
            {
                var window = Window;
                var view = window.View;
                Marshal.ReleaseComObject(window);
                return view;
            }
        }

        public BindingList<Rule> Rules { get; private set; }

        public PowerPointPresentation Model { get; set; }

        public List<Finding> Findings { get; set; }

        public int ProfileIndex { get; set; }

        public int FindingLevel { get; set; }

        public Style Style { get; private set; }

        /// <summary>
        /// Runs the parameterless constructor first for defaults. The user's saved profile index is
        /// read before PopulateRules, so a style with hideRules set resets it to 0 afterwards.
        /// </summary>
        public CheckInstance(CheckTaskPane tp, int hwnd)
            : this()
        {
            HWND = hwnd;
            this.tp = tp;

            var doc = FileHelpers.LoadXmlDocument(Paths.User + CHECK_XML);
            // A missing user file or a non-numeric "current" attribute leaves the default profile
            // 0.
            if (doc != null && int.TryParse(doc.DocumentElement.GetAttribute("current"), out int current))
            {
                ProfileIndex = current;
            }

            PopulateRules();

            var window = Window;
            // viewType is captured after this switch, so RestoreView later returns a slide-only
            // window to normal view, not to slide view.
            if (window.ViewType == PpViewType.ppViewSlide)
            {
                window.ViewType = PpViewType.ppViewNormal;
            }
            viewType = window.ViewType;
            Marshal.ReleaseComObject(window);
        }

        public CheckInstance()
        {
            ProfileIndex = 0;
            FindingLevel = 1;
            Findings = new List<Finding>();
            Style = StyleManager.GetOrSelectStyle();
        }

        /// <summary>
        /// Each rule element's id names a Rule subclass in the Rule namespace. Ids with no matching
        /// type, and rules for which CreateInstance returns null, are skipped without error. Rules
        /// keep document order, category by category.
        /// </summary>
        private void PopulateRules()
        {
            var doc = FileHelpers.LoadXmlDocumentInCurrentStyle(CHECK_XML);
            doc.PreserveWhitespace = true;
            HideRules = FileHelpers.ParseBool(doc.DocumentElement.GetAttribute("hideRules"), false);
            if (HideRules)
            {
                ProfileIndex = 0;
            }

            Rules = new BindingList<Rule>();
            foreach (XmlElement xCategory in doc.SelectNodes("/rendavo/category"))
            {
                foreach (XmlElement xRule in xCategory.SelectNodes("rule"))
                {
                    string id = xRule.GetAttribute("id");
                    var type = Type.GetType($"{typeof(Rule).Namespace}.{id}");
                    if (type != null)
                    {
                        Rule rule = Rule.CreateInstance(type, xRule, xCategory);
                        if (rule != null)
                        {
                            Rules.Add(rule);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any failure while navigating is treated as the slide having been deleted: the task pane
        /// drops stale findings and refreshes, the user is told, and false is returned.
        /// </summary>
        public bool GoToSlide(PowerPointSlide msld)
        {
            View view = null;
            try
            {
                view = View;
                view.GotoSlide(msld.SlideIndex);
                return true;
            }
            catch
            {
                tp.CleanupFindings();
                tp.UpdateFindings();
                UiHelpers.ShowInformation(telteZo.Resources.Modules.DesignChecker.CheckTaskPane.SlideDeletedInfo, FormLocation.NearCursor, false);
                return false;
            }
            finally
            {
                if (view != null)
                {
                    // Release errors are swallowed so they cannot replace the true or false
                    // result.
                    try { Marshal.ReleaseComObject(view); } catch { }
                }
            }
        }

        public void RestoreView()
        {
            var window = Window;
            if (window.ViewType != viewType)
            {
                window.ViewType = viewType;
            }
            Marshal.ReleaseComObject(window);
        }

        /// <summary>
        /// Disposes each finding and the model but leaves both references set.
        /// </summary>
        public void Dispose()
        {
            if (Findings != null)
            {
                foreach (var finding in Findings)
                {
                    finding.Dispose();
                }
            }
            if (Model != null)
            {
                Model.Dispose();
            }
        }
    }
}
