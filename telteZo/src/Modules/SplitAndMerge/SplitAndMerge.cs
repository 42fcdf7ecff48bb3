/*
 * Splits one PowerPoint text box in two at the text cursor and merges several selected text boxes
 * into the first one. Execute routes two command ids to SplitTextBox and MergeTextBoxes. Splitting
 * goes through the clipboard: the shape is copied, the original is cut back to the text before the
 * cursor, and the pasted copy keeps only the text after it and sits directly below. Merging
 * appends the other boxes' paragraphs and formatting to the first box, then hides those boxes and
 * queues them in shapesToDelete. The before-save handler empties that queue, deleting the shapes
 * that are still hidden.
 */
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

namespace telteZo.Modules.SplitAndMerge {
    public class SplitAndMerge : Module {

        /// <summary>
        /// Shapes hidden by MergeTextBoxes and waiting for deletion. The list keeps their COM
        /// references until PptApp_PresentationBeforeSave deletes and releases them. One list
        /// serves every presentation for the lifetime of this instance.
        /// </summary>
        private List<PowerPoint.Shape> shapesToDelete = new List<PowerPoint.Shape>();

        public SplitAndMerge() {
            // Subscribed once per instance, so shapes merged away are removed for good only when a
            // presentation is saved, not when the merge runs.
            PptApp.PresentationBeforeSave += PptApp_PresentationBeforeSave;
        }

        #region Events

        /// <summary>
        /// Dispatches on the command id; any other id does nothing.
        /// </summary>
        public override void Execute(string id, object sender, string tag) {
            switch (id) {
                case "SplitTextBox":
                    SplitTextBox();
                    break;
                case "MergeTextBoxes":
                    MergeTextBoxes();
                    break;
            }

        }

        private void PptApp_PresentationBeforeSave(PowerPoint.Presentation Pres, ref bool Cancel) {

            // Both early returns leave shapesToDelete untouched, so queued shapes wait for a later
            // save that passes the checks. Any other exception is only logged, and the save goes
            // on because Cancel is never set.
            try {

                // Check if the application is visible
                if (PowerPointHelpers.PptApp.Visible == Office.MsoTriState.msoFalse || PowerPointHelpers.IsSharePointOrPermissionReadOnly(Pres)) { return; }

                // Check if the presentation belongs to this task pane
                if (!TaskPaneManager.TaskPaneBelongsToPresentation(TaskPane, Pres)) { return; }

                // Delete shapes
                for (int i = shapesToDelete.Count - 1; i >= 0; i--) {
                    // Walking backwards lets RemoveAt drop the current entry without shifting
                    // entries not yet visited. A queued shape that has become visible again stays
                    // on the slide but is still released and dropped from the queue. A failure
                    // while accessing a shape, for example one that no longer exists, is swallowed
                    // by the empty catch.
                    try {
                        PowerPoint.Shape shape = shapesToDelete[i];
                        if (shape.Visible == Office.MsoTriState.msoFalse) {
                            shape.Delete();
                        }
                        Marshal.ReleaseComObject(shape);
                    } catch { }
                    // RemoveAt sits outside the try, so an entry leaves the queue even when
                    // touching its shape threw.
                    shapesToDelete.RemoveAt(i);
                }

            } catch (Exception ex) {
                UiHelpers.LogError(ex);
            }
        }

        #endregion

        #region Core Methods

        /// <summary>
        /// Splits the first selected shape's text at the cursor. Example: in "Hello" with the
        /// cursor at Start 3, the original keeps "He" and a pasted copy placed directly below it
        /// keeps "llo".
        /// </summary>
        private void SplitTextBox() {

            if (!PowerPointHelpers.IsView(false, true, false, false, false, false, false, true, false, false, true)) { return; }
            // Without a text selection or cursor the user is told and nothing changes.
            if (!PowerPointHelpers.HasTextSelection(false, 0, int.MaxValue)) {

                UiHelpers.ShowInformation(ResourceManager.GetString("SplitTextBox_NoTextSelectionWarning"), FormLocation.NearCursor, false);
                return;

            }

            PowerPoint.DocumentWindow window = PowerPointHelpers.PptApp.ActiveWindow;
            PowerPoint.Selection selection = window.Selection;
            PowerPoint.TextRange tr = selection.TextRange;
            PowerPoint.ShapeRange shapeRange = selection.ShapeRange;
            // Only the first shape of the selection is used.
            PowerPoint.Shape shape = shapeRange[1];

            if (shape.HasTextFrame == Office.MsoTriState.msoTrue) {

                PowerPoint.TextFrame tf = shape.TextFrame;
                PowerPoint.TextRange tf_tr = tf.TextRange;

                // A cursor before the first character (Start 1) or after the last (Start Length +
                // 1) would leave one of the two boxes empty, so these positions are refused. For
                // "Hello" that is Start 1 or Start 6.
                if (tr.Start == 1 || tr.Start == tf_tr.Length + 1) {

                    UiHelpers.ShowInformation(ResourceManager.GetString("SplitTextBox_InvalidCursorPositionWarning"), FormLocation.NearCursor, false);

                } else {

                    // Set before Copy so the original and the pasted copy both fit their remaining
                    // text. The original's new Height then decides where the copy is placed.
                    tf.AutoSize = PowerPoint.PpAutoSize.ppAutoSizeShapeToFitText;

                    // Saved before any deletion, because the same offset indexes both the original
                    // and the copy, which still holds the full text.
                    int selStart = tr.Start;

                    // The copy is taken while the shape still holds the full text, and
                    // WaitForShapes waits for the clipboard before anything else changes.
                    shape.Copy();
                    ClipboardHelpers.WaitForShapes(10, 100);

                    // Deletes from the cursor to the end with Characters(selStart, Length -
                    // selStart + 1). With "Hello" and selStart 3 that is Characters(3, 3), the
                    // text "llo".
                    PowerPoint.TextRange beyondCursor = tf_tr.Characters(selStart, tf_tr.Length - selStart + 1);
                    beyondCursor.Delete();
                    Marshal.ReleaseComObject(beyondCursor);

                    // If the cursor sat at the start of a paragraph, the original now ends with a
                    // paragraph break. Deleting that last character avoids a trailing empty
                    // paragraph.
                    if (tf_tr.Text.EndsWith("\r") || tf_tr.Text.EndsWith("\n")) {

                        PowerPoint.TextRange last_tr = tf_tr.Characters(tf_tr.Text.Length, -1);
                        last_tr.Delete();
                        Marshal.ReleaseComObject(last_tr);

                    }

                    PowerPoint.SlideRange slideRange = selection.SlideRange;
                    PowerPoint.Slide slide = slideRange[1];
                    PowerPoint.Shapes shapes = slide.Shapes;

                    try {

                        // TryPaste wraps the paste call; a COMException that escapes it is handled
                        // by the catch below.
                        PowerPointHelpers.TryPaste(() => shapes.Paste());

                        // The pasted shape is taken as the last item of the slide's Shapes
                        // collection.
                        PowerPoint.Shape split = shapes[shapes.Count];
                        int zpos = shape.ZOrderPosition;

                        // A pasted shape lands on top of the z-order, and stepping it back one
                        // position at a time leaves it directly above the original. Example: the
                        // original at 2 and the copy pasted at 5 take three steps, ending at 3.
                        while (split.ZOrderPosition > (zpos + 1)) {
                            split.ZOrder(Office.MsoZOrderCmd.msoSendBackward);
                        }

                        PowerPoint.TextFrame split_tf = split.TextFrame;
                        PowerPoint.TextRange split_tr = split_tf.TextRange;

                        // Removes the text the original kept, characters 1 to selStart - 1. With
                        // selStart 3 that is Characters(1, 2), "He", leaving "llo".
                        PowerPoint.TextRange afterCursor = split_tr.Characters(1, selStart - 1);
                        afterCursor.Delete();
                        Marshal.ReleaseComObject(afterCursor);

                        // Mirrors the trailing check above: a paragraph break right at the cursor
                        // would otherwise open the copy with an empty paragraph.
                        if (split_tr.Text.StartsWith("\r") || split_tr.Text.StartsWith("\n")) {

                            PowerPoint.TextRange first_tr = split_tr.Characters(1, -1);
                            first_tr.Delete();
                            Marshal.ReleaseComObject(first_tr);

                        }

                        // Places the copy flush under the shortened original, left-aligned and of
                        // equal width.
                        split.Left = shape.Left;
                        split.Top = shape.Top + shape.Height;
                        split.Width = shape.Width;

                        Marshal.ReleaseComObject(split_tr);
                        Marshal.ReleaseComObject(split_tf);
                        Marshal.ReleaseComObject(split);

                    } catch (COMException clipboardException) {

                        // Only this error code is logged and shown to the user as a clipboard
                        // error; any other COM error is reported as a warning. In both cases the
                        // original has already been cut back to the text before the cursor.
                        if (clipboardException.ErrorCode == -2147188160) {

                            UiHelpers.LogError(clipboardException);
                            UiHelpers.ShowError(ResourceManager.GetString("SplitTextBox_ClipboardError"), FormLocation.NearCursor);

                        } else {
                            UiHelpers.ReportError(clipboardException, EventLogEntryType.Warning);
                        }
                    }

                    Marshal.ReleaseComObject(shapes);
                    Marshal.ReleaseComObject(slide);
                    Marshal.ReleaseComObject(slideRange);

                }

                Marshal.ReleaseComObject(tf_tr);
                Marshal.ReleaseComObject(tf);

            } else {
                // Reached when the first selected shape has no text frame.
                UiHelpers.ShowInformation(ResourceManager.GetString("SplitTextBox_InvalidSelection"), FormLocation.NearCursor, false);
            }

            Marshal.ReleaseComObject(shape);
            Marshal.ReleaseComObject(shapeRange);
            Marshal.ReleaseComObject(tr);
            Marshal.ReleaseComObject(selection);
            Marshal.ReleaseComObject(window);

        }

        /// <summary>
        /// Appends the text of the second and later selected shapes to the first one, paragraph by
        /// paragraph, with paragraph, bullet and character formatting. It then hides the other
        /// shapes and queues them for deletion at the next save. Shapes whose text frame holds no
        /// text add nothing but are still hidden and queued.
        /// </summary>
        private void MergeTextBoxes() {

            if (!PowerPointHelpers.IsView(false, true, true, false, false, false, false, true, true, false, true)) { return; } 
            // Fewer than two selected shapes make the method return without a message.
            if (!PowerPointHelpers.HasShapeSelection(minShapes: 2)) { return; }

            PowerPoint.DocumentWindow window = PowerPointHelpers.PptApp.ActiveWindow;
            PowerPoint.Selection selection = window.Selection;
            // Use ChildShapeRange, if a group is selected, but its single shapes are meant.
            PowerPoint.ShapeRange shapeRange = selection.HasChildShapeRange ? selection.ChildShapeRange : selection.ShapeRange;

            // Only shapeRange is needed from here on, so the window and the selection are released
            // at once.
            Marshal.ReleaseComObject(selection);
            Marshal.ReleaseComObject(window);

            // A validation pass runs before any change: if any shape lacks a text frame, the user
            // is told and no shape is touched. Each enumerated shape is a separate COM reference
            // and is released inside the loop.
            foreach (PowerPoint.Shape shape in shapeRange) {
                if (shape.HasTextFrame == Office.MsoTriState.msoFalse) {

                    UiHelpers.ShowInformation(ResourceManager.GetString("MergeTextBoxes_InvalidSelection"), FormLocation.NearCursor, false);

                    Marshal.ReleaseComObject(shape);
                    Marshal.ReleaseComObject(shapeRange);
                    return;

                }
                Marshal.ReleaseComObject(shape);
            }

            // The first shape of the range is the target; auto size is set to fit so it grows with
            // the appended text.
            PowerPoint.Shape shape1 = shapeRange[1];
            PowerPoint.TextFrame2 tf1 = shape1.TextFrame2;
            tf1.AutoSize = Office.MsoAutoSize.msoAutoSizeShapeToFitText;

            for (int s = 2; s <= shapeRange.Count; s++) {

                PowerPoint.Shape shape2 = shapeRange[s];
                PowerPoint.TextFrame2 tf2 = shape2.TextFrame2;

                if (tf2.HasText == MsoTriState.msoTrue) {

                    TextRange2 tr2 = tf2.TextRange;
                    TextRange2 tr2par = tr2.get_Paragraphs(-1, -1);

                    TextRange2 tr1 = tf1.TextRange;
                    TextRange2 tr1par = tr1.get_Paragraphs(-1, -1);

                    // get_Paragraphs(-1, -1) covers all of shape1's paragraphs. A paragraph break
                    // is appended first so the other shape's text starts a new paragraph.
                    tr1par.InsertAfter("\r");

                    for (int i = 1; i <= tr2par.Count; i++) {

                        // Each source paragraph is inserted as plain text. InsertAfter returns the
                        // inserted range, and all the formatting below is copied onto that range
                        // from p.
                        TextRange2 p = tr2.get_Paragraphs(i, -1);
                        TextRange2 untilPF = tr1par.InsertAfter(p.Text);

                        ParagraphFormat2 sourcePF = p.ParagraphFormat;
                        ParagraphFormat2 untilPPF = untilPF.ParagraphFormat;

                        // Paragraph-level formatting is copied in three parts: indent level here,
                        // then the bullet block, then indents and alignment after it.
                        untilPPF.IndentLevel = sourcePF.IndentLevel;

                        BulletFormat2 untilPB = untilPPF.Bullet;
                        BulletFormat2 sourcePB = sourcePF.Bullet;

                        // A visible bullet is rebuilt by type. Numbered bullets get style, start
                        // value, relative size and color; unnumbered bullets get color, font and
                        // bullet character. Other visible types get only Visible and Type. A
                        // hidden source bullet hides the target's bullet.
                        if (sourcePB.Visible == MsoTriState.msoTrue) {

                            untilPB.Visible = MsoTriState.msoTrue;
                            untilPB.Type = sourcePB.Type;

                            if (sourcePB.Type == MsoBulletType.msoBulletNumbered) {

                                untilPB.Style = sourcePB.Style;
                                untilPB.StartValue = sourcePB.StartValue;
                                untilPB.RelativeSize = sourcePB.RelativeSize;

                                // Either the bullet follows the text color, or the source bullet's
                                // own color is copied through FormatHelpers.CopyColor.
                                if (sourcePB.UseTextColor == MsoTriState.msoTrue) {
                                    untilPB.UseTextColor = MsoTriState.msoTrue;
                                } else {
                                    FormatHelpers.CopyColor(sourcePB.Font.Fill.ForeColor, untilPB.Font.Fill.ForeColor);
                                }


                            } else if (sourcePB.Type == MsoBulletType.msoBulletUnnumbered) {

                                if (sourcePB.UseTextColor == MsoTriState.msoTrue) {
                                    untilPB.UseTextColor = MsoTriState.msoTrue;
                                } else {
                                    FormatHelpers.CopyColor(sourcePB.Font.Fill.ForeColor, untilPB.Font.Fill.ForeColor);
                                }

                                if (sourcePB.UseTextFont == MsoTriState.msoTrue) {
                                    untilPB.UseTextFont = MsoTriState.msoTrue;
                                } else if (!string.IsNullOrWhiteSpace(sourcePB.Font.Name)) {
                                    untilPB.Font.Name = sourcePB.Font.Name;
                                }

                                untilPB.Character = sourcePB.Character;

                            }

                        } else {
                            untilPB.Visible = MsoTriState.msoFalse;
                        }

                        Marshal.ReleaseComObject(untilPB);
                        Marshal.ReleaseComObject(sourcePB);
                        untilPPF.LeftIndent = sourcePF.LeftIndent;
                        untilPPF.FirstLineIndent = sourcePF.FirstLineIndent;
                        untilPPF.Alignment = sourcePF.Alignment;

                        Marshal.ReleaseComObject(untilPPF);
                        Marshal.ReleaseComObject(sourcePF);

                        // Character formatting is copied one character at a time, pairing the c-th
                        // character of the inserted range with the c-th character of the source
                        // paragraph. The loop bound is read again on every pass.
                        for (int c = 1; c <= untilPF.get_Characters(-1, -1).Length; c++) {

                            TextRange2 source_c = p.get_Characters(c, 1);
                            TextRange2 until_c = untilPF.get_Characters(c, 1);

                            Font2 sourceFont = source_c.Font;
                            Font2 untilFont = until_c.Font;

                            untilFont.Name = sourceFont.Name;
                            untilFont.Size = sourceFont.Size;
                            untilFont.Bold = sourceFont.Bold;
                            untilFont.Italic = sourceFont.Italic;
                            untilFont.UnderlineStyle = sourceFont.UnderlineStyle;
                            untilFont.BaselineOffset = sourceFont.BaselineOffset;
                            untilFont.Subscript = sourceFont.Subscript;
                            untilFont.Superscript = sourceFont.Superscript;

                            FillFormat sourceFill = sourceFont.Fill;
                            FillFormat untilFill = untilFont.Fill;

                            ColorFormat sourceColor = sourceFill.ForeColor;
                            ColorFormat untilColor = untilFill.ForeColor;

                            // Only theme and RGB colors are copied; for any other color type the
                            // inserted character keeps the color it got on insertion.
                            if (sourceColor.Type == MsoColorType.msoColorTypeScheme) {
                                untilColor.ObjectThemeColor = sourceColor.ObjectThemeColor;
                            } else if (sourceColor.Type == MsoColorType.msoColorTypeRGB) {
                                untilColor.RGB = sourceColor.RGB;
                            }

                            Marshal.ReleaseComObject(untilColor);
                            Marshal.ReleaseComObject(sourceColor);
                            Marshal.ReleaseComObject(untilFill);
                            Marshal.ReleaseComObject(sourceFill);
                            Marshal.ReleaseComObject(untilFont);
                            Marshal.ReleaseComObject(sourceFont);
                            Marshal.ReleaseComObject(until_c);
                            Marshal.ReleaseComObject(source_c);

                        }

                        Marshal.ReleaseComObject(untilPF);
                        Marshal.ReleaseComObject(p);

                    }

                    Marshal.ReleaseComObject(tr1);
                }

                Marshal.ReleaseComObject(tf2);
                Marshal.ReleaseComObject(shape2);

            }

            Marshal.ReleaseComObject(tf1);
            Marshal.ReleaseComObject(shape1);

            // Shapes Count down to 2 are hidden rather than deleted and stay in shapesToDelete
            // with their COM references unreleased; PptApp_PresentationBeforeSave deletes and
            // releases them. Shape 1 is never touched here.
            for (int i = shapeRange.Count; i > 1; i--) {
                PowerPoint.Shape shape = shapeRange[i];
                shape.Visible = MsoTriState.msoFalse;
                shapesToDelete.Add(shape);
            }

            Marshal.ReleaseComObject(shapeRange);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns true only for SplitTextBox, the one command here that puts a shape on the
        /// clipboard through Copy and Paste.
        /// </summary>
        public override bool RestoreClipboard(string id) {
            if (id == "SplitTextBox") {
                return true;
            }
            return false;
        }

        #endregion
    }
}
