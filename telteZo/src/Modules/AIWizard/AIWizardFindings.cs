using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;
using telteZo.Modules.AIWizard.Findings;
using telteZo.Modules.AIWizard.Model;

namespace telteZo.Modules.AIWizard
{
    /// <summary>
    /// Collects the texts the wizard and the translation work on: one finding per text frame, or
    /// per paragraph when splitTextIntoParagraphs is set, from the slides' shapes (inside groups and
    /// table cells too) and, as SpeechNotesFinding, from the notes pages.
    /// </summary>
    public class AIWizardFindings : IDisposable
    {
        private readonly bool splitTextIntoParagraphs;
        private readonly List<TextRangeFinding> findings = new List<TextRangeFinding>();

        public AIWizardFindings(bool splitTextIntoParagraphs)
        {
            this.splitTextIntoParagraphs = splitTextIntoParagraphs;
        }

        /// <summary>
        /// Every text of the presentation, slide by slide, each slide's notes after its shapes.
        /// </summary>
        public List<TextRangeFinding> GetAll(Microsoft.Office.Interop.PowerPoint.Presentation pres)
        {
            var result = new List<TextRangeFinding>();
            foreach (Slide slide in pres.Slides)
            {
                AddShapes(result, slide.SlideIndex, PowerPointHelpers.GetAllShapes(slide.Shapes));
                AddNotes(result, slide);
            }
            return Remember(result);
        }

        /// <summary>
        /// The selected text, else the texts of the selected shapes, else those of the selected
        /// slides (with their notes).
        /// </summary>
        public List<TextRangeFinding> GetSelected()
        {
            var result = new List<TextRangeFinding>();
            var selection = PowerPointHelpers.PptApp.ActiveWindow.Selection;
            switch (selection.Type)
            {
                case PpSelectionType.ppSelectionText:
                    Shape shape = selection.ShapeRange[1];
                    AddText(result, SlideIndexOf(shape), shape.Name, selection.TextRange2, PowerPointHelpers.IsTitlePlaceholder(shape), null);
                    break;
                case PpSelectionType.ppSelectionShapes:
                    AddShapes(result, SlideIndexOf(selection.ShapeRange[1]), PowerPointHelpers.GetAllShapes(selection.ShapeRange));
                    break;
                case PpSelectionType.ppSelectionSlides:
                    foreach (Slide slide in selection.SlideRange)
                    {
                        AddShapes(result, slide.SlideIndex, PowerPointHelpers.GetAllShapes(slide.Shapes));
                        AddNotes(result, slide);
                    }
                    break;
            }
            return Remember(result);
        }

        private static int SlideIndexOf(Shape shape)
        {
            return shape.Parent is Slide slide ? slide.SlideIndex : -1;
        }

        private void AddShapes(List<TextRangeFinding> result, int slideIndex, List<Shape> shapes)
        {
            foreach (Shape shape in shapes)
            {
                if (shape.HasTable == MsoTriState.msoTrue)
                {
                    var offset = Tuple.Create(shape.Left, shape.Top);
                    foreach (Row row in shape.Table.Rows)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            AddText(result, slideIndex, shape.Name, cell.Shape.TextFrame2.TextRange, false, offset);
                        }
                    }
                }
                else if (shape.HasTextFrame == MsoTriState.msoTrue && shape.TextFrame2.HasText == MsoTriState.msoTrue)
                {
                    AddText(result, slideIndex, shape.Name, shape.TextFrame2.TextRange, PowerPointHelpers.IsTitlePlaceholder(shape), null);
                }
            }
        }

        private void AddNotes(List<TextRangeFinding> result, Slide slide)
        {
            Shapes notesShapes = slide.NotesPage[1].Shapes;
            if (notesShapes.Placeholders.Count < 2)
            {
                return;
            }
            TextRange2 notes = notesShapes.Placeholders[2].TextFrame2.TextRange;
            if (notes.Length == 0)
            {
                return;
            }
            foreach (TextRange2 tr in Parts(notes))
            {
                result.Add(new SpeechNotesFinding(slide.SlideIndex, new OfficeTextRange(tr)) { ShapeName = "Notes" });
            }
        }

        private void AddText(List<TextRangeFinding> result, int slideIndex, string shapeName, TextRange2 text, bool isTitle, Tuple<float, float> tableOffset)
        {
            foreach (TextRange2 tr in Parts(text))
            {
                result.Add(new TextRangeFinding(slideIndex, shapeName, new OfficeTextRange(tr, isTitle, tableOffset)));
            }
        }

        private IEnumerable<TextRange2> Parts(TextRange2 text)
        {
            if (!splitTextIntoParagraphs)
            {
                yield return text;
                yield break;
            }
            for (int i = 1; i <= text.Paragraphs.Count; i++)
            {
                yield return text.Paragraphs[i];
            }
        }

        private List<TextRangeFinding> Remember(List<TextRangeFinding> result)
        {
            findings.AddRange(result);
            return result;
        }

        /// <summary>
        /// Releases the text ranges of every finding handed out.
        /// </summary>
        public void Dispose()
        {
            foreach (var finding in findings)
            {
                finding.Dispose();
            }
            findings.Clear();
        }
    }
}
