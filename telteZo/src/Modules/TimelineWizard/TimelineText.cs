namespace telteZo.Modules.TimelineWizard {
    using telteZo.Helpers;
    using telteZo.Modules.TimelineWizard.Exceptions;
    using telteZo.Modules.TimelineWizard.Highlights;
    using Linq = System.Linq.Enumerable;
    using System.Xml;

    using Core = Microsoft.Office.Core;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents a timeline text
    /// </summary>
    public class TimelineText : TimelineObject {
        /// <summary>
        /// Holds the XML node the Text property reads and writes; it is unset for texts made with
        /// the string constructor.
        /// </summary>
        private XmlElement xText;

        /// <summary>
        /// Gets the timeline object of the timeline text
        /// </summary>
        public Timeline Timeline { get; private set; }
        /// <summary>
        /// Gets the timeline object of the timeline row where the timeline text belongs to
        /// </summary>
        public TimelineRow Row { get; private set; }
        /// <summary>
        /// Gets the timeline object of the timeline column where the timeline text belongs to, or null if it is a text elsewhere
        /// </summary>
        public TimelineColumn Column { get; private set; }
        /// <summary>
        /// Gets the column type where the timeline text belongs to
        /// </summary>
        public ColumnType ColumnType { get { return Column.Type; } }
        /// <summary>
        /// Gets the id of the timeline text
        /// </summary>
        public string Id { get; private set; }
        /// <summary>
        /// Gets or sets the PowerPoint shape of the timeline text
        /// </summary>
        public PowerPoint.Shape Shape { get; set; }
        /// <summary>
        /// Gets the minimum width of the timeline text
        /// </summary>
        public float MinWidth { get; private set; }
        /// <summary>
        /// Gets or sets the text
        /// </summary>
        public string Text { get { return xText.GetAttribute("text"); } set { xText.SetAttribute("text", value); } }
        /// <summary>
        /// Gets or sets the label text
        /// </summary>
        public string LabelText { get; set; }

        /// <summary>
        /// Initializes a new instance of a <see cref="TimelineText"/>
        /// </summary>
        /// <param name="xText">The XML element of the timeline text</param>
        /// <param name="row">The timeline row where the timeline text belongs to</param>
        /// <param name="column">The timeline column where the timeline text belongs to, or null if it's a text elsewhere</param>
        public TimelineText(XmlElement xText, TimelineRow row, TimelineColumn column) {
            this.xText = xText;
            Row = row;
            Column = column;
            Id = xText.GetAttribute("id");
            Timeline = row.Timeline;
            Highlight = new TimelineTextHighlight(this);
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="TimelineText"/>
        /// </summary>
        public TimelineText(string text) {
            // This form sets only the label text; Timeline, Row, Shape and the XML node stay null,
            // so Text, UpdateText and FindShapes cannot be used on it.
            LabelText = text;
        }

        /// <summary>
        /// Returns a string that represents the timeline text
        /// </summary>
        /// <returns>A string that represents the timeline text</returns>
        public override string ToString() {
            return Text;
        }

        /// <summary>
        /// Updates the timeline shape text
        /// </summary>
        public void UpdateText() {
            PowerPoint.TextFrame2 tf2 = Shape.TextFrame2;
            Core.TextRange2 tr = tf2.TextRange;

            // Direction and alignment are applied after the HTML is pasted, so the paste cannot
            // override them.
            HtmlHelpers.PasteHtmlToShape(Text, tr);
            PasteTextDirectionAndAlignment(tr);
            Marshal.ReleaseComObject(tr);
            Marshal.ReleaseComObject(tf2);
        }

        /// <summary>
        /// Updates the timeline shape label text
        /// </summary>
        /// <param name="tr">The TextRange2 of the timeline shape label</param>
        public void UpdateLabelText(Core.TextRange2 tr) {
            HtmlHelpers.PasteHtmlToShape(LabelText, tr);
        }

        /// <summary>
        /// Sets the timeline shape MinWidth property based on its text (works only for local texts)
        /// </summary>
        public void AutoSize() {
            PowerPoint.TextFrame2 tf2 = Shape.TextFrame2;
            // The shape is briefly grown to fit its text to measure the width, then autosize is
            // switched off again so later layout can set the width freely.
            tf2.AutoSize = Core.MsoAutoSize.msoAutoSizeShapeToFitText;
            MinWidth = Shape.Width;
            tf2.AutoSize = Core.MsoAutoSize.msoAutoSizeNone;
            Marshal.ReleaseComObject(tf2);
        }

        /// <summary>
        /// Finds and associates the timeline text with the shapes already existing in a presentation slide
        /// </summary>
        public void FindShapes() {
            // Example: column type "Task" and id "7" give "rendavo_task_7"; older slides named
            // the shape with the bare id, which is tried second.
            string name = Column != null ? "rendavo_" + ColumnType.ToString().ToLowerInvariant() + "_" + Id : Id;
            Shape = Timeline.FindShape(name);
            if (Shape == null) {
                //Find for old version, where the shape name is the id
                Shape = Timeline.FindShape(Id);
            }
            if (Shape != null) {
                // For a found shape the current width serves as the minimum, without measuring the
                // text.
                MinWidth = Shape.Width;
                return;
            }
            throw new TimelineShapeNotFoundException(name);
        }
        public void ReleaseComObjects() {
            if (Shape != null) {
                Marshal.ReleaseComObject(Shape);
                Shape = null;
            }
        }

        /// <summary>
        /// Properties are written only when they differ, to avoid needless writes to the slide;
        /// failures are logged rather than thrown so text updating still completes.
        /// </summary>
        private void PasteTextDirectionAndAlignment(Core.TextRange2 tr) {
            //Left-to-Right or Right-to-Left
            Core.ParagraphFormat2 pf = null;
            try {
                pf = tr.ParagraphFormat;
                if (Timeline.Settings.Rtl) {
                    if (pf.TextDirection != Core.MsoTextDirection.msoTextDirectionRightToLeft) {
                        pf.TextDirection = Core.MsoTextDirection.msoTextDirectionRightToLeft;
                    }
                } else {
                    if (pf.TextDirection != Core.MsoTextDirection.msoTextDirectionLeftToRight) {
                        pf.TextDirection = Core.MsoTextDirection.msoTextDirectionLeftToRight;
                    }
                }
                // Texts without a column keep whatever alignment the pasted content produced.
                if (Column != null) {
                    switch (Column.TextAlignment) {
                        case TextAlignment.Left:
                            if (pf.Alignment != Core.MsoParagraphAlignment.msoAlignLeft) {
                                pf.Alignment = Core.MsoParagraphAlignment.msoAlignLeft;
                            }
                            break;
                        case TextAlignment.Center:
                            if (pf.Alignment != Core.MsoParagraphAlignment.msoAlignCenter) {
                                pf.Alignment = Core.MsoParagraphAlignment.msoAlignCenter;
                            }
                            break;
                        case TextAlignment.Right:
                            if (pf.Alignment != Core.MsoParagraphAlignment.msoAlignRight) {
                                pf.Alignment = Core.MsoParagraphAlignment.msoAlignRight;
                            }
                            break;
                    }
                }
            } catch (Exception ex) {
                UiHelpers.LogError(ex);
            } finally {
                if (pf != null)
                    Marshal.ReleaseComObject(pf);
            }
        }
    }
}
