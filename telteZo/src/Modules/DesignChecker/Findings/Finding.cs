/*
 * Base class for design-check results: it holds the rule, the slide, display text and the fix
 * options, and it drives fixing and undoing. TryFix and TryUndo wrap the virtual Fix and Undo,
 * setting Fixed, FixOption and Error so that failures are logged rather than thrown. Subclasses
 * override Fix, Undo, UpdateHighlight and Dispose, whose base versions do nothing.
 * ActivateSlidePane puts the window in normal view with a slide pane active.
 */
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using DcSlide = telteZo.Modules.DesignChecker.Model.PowerPointSlide;

namespace telteZo.Modules.DesignChecker.Findings
{
    public class Finding : IDisposable
    {
        public Rule Rule { get; private set; }
        public virtual DcSlide Slide { get; set; }
        public virtual List<DcSlide> Slides => slides;

        /// <summary>
        /// Holds the slide passed to the four-argument constructor, even when that slide is null.
        /// </summary>
        private List<DcSlide> slides = new List<DcSlide>();
        public List<FixOption> FixOptions { get; set; }

        
        public string Category
        {
            get { return Rule.Category; }
        }
        public string CategoryId
        {
            get { return Rule.CategoryId; }
        }

        public bool Fixed { get; set; }
        public bool Error { get; internal set; }
        public bool InitiallyFixed { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public FindingGroup FindingGroup { get; set; }
        public bool NoUndo { get; set; }
        public bool NoHighlight { get; protected set; }
        public FixOption FixOption { get; set; }

        public string GroupLabel { get; set; }
        public object Key { get; set; }

        public Finding(Rule rule)
        {
            Rule = rule;
            FixOptions = new List<FixOption>();
        }

        public Finding(Rule rule, DcSlide sld, string label, string description)
            : this(rule)
        {
            Slide = sld;
            slides.Add(sld);
            // Vertical-tab and carriage-return characters become spaces, so the label and the
            // description each display on one line.
            if (label != null)
                Label = label.Replace('\x0b', ' ').Replace('\r', ' ');
            if (description != null)
                Description = description.Replace('\x0b', ' ').Replace('\r', ' ');
        }

        public void AutoFix()
        {
            // With exactly one option, that option is chosen whatever its AutoFix flag. With more,
            // the first option flagged AutoFix is used. With two options and neither flagged,
            // nothing is fixed.
            FixOption autoFixOption = FixOptions.FirstOrDefault(o => o.AutoFix || FixOptions.Count == 1);

            if (autoFixOption != null)
            {
                TryFix(autoFixOption);
            }
        }

        public void AddFixOption(FixOption option)
        {
            FixOptions.Add(option);
        }

        public virtual void TryFix(FixOption option)
        {
            try
            {
                Fix(option);

                // Set only after Fix returns, so a throwing Fix leaves Fixed and FixOption
                // unchanged and sets only Error.
                Fixed = true;
                FixOption = option;
                Error = false;
            }
            catch (Exception ex)
            {
                telteZo.Helpers.UiHelpers.LogError(ex);
                Error = true;
            }
        }

        public virtual void TryUndo()
        {
            try
            {
                Undo();

                // As in TryFix: on failure the finding stays marked fixed with its option.
                Fixed = false;
                FixOption = null;
                Error = false;
            }
            catch (Exception ex)
            {
                telteZo.Helpers.UiHelpers.LogError(ex);
                Error = true;
            }
        }

        public virtual void Fix(FixOption option)
        {
            //No action on purpose
        }

        public virtual void Undo()
        {
            //No action on purpose
        }

        public virtual void UpdateHighlight(Highlight highlight)
        {
            //No action on purpose
        }

        public virtual List<Highlight> Highlight(DcSlide msld, FixOption option = null)
        {
            List<Highlight> highlights = new List<Highlight>();

            // Highlights only on its own slide and never when NoHighlight is set; in every other
            // case the list stays empty.
            if (Slide == msld && !NoHighlight)
            {
                Highlight hl = new Highlight(this, option);
                hl.Visible = true;

                highlights.Add(hl);
            }

            return highlights;
        }

        public void ActivateSlidePane()
        {
            if (Slide == null)
                return;

            DocumentWindow window = Slide.Presentation.Window;

            if (window.ViewType != PpViewType.ppViewNormal)
            {
                window.ViewType = PpViewType.ppViewNormal;
            }

            Pane pane = window.ActivePane;
            if (pane.ViewType != PpViewType.ppViewSlide)
            {
                Panes panes = window.Panes;
                // When the active pane is not the slide view, the pane at index 2 of the window's
                // Panes is activated.
                Pane slidePane = panes[2];
                slidePane.Activate();
                System.Runtime.InteropServices.Marshal.ReleaseComObject(slidePane);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(panes);
            }

            // The COM objects obtained here are released before returning, including the window
            // taken from the slide's presentation.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pane);            
            System.Runtime.InteropServices.Marshal.ReleaseComObject(window);
        }

        public virtual void Dispose()
        {
            //No action on purpose
        }

    }
}
