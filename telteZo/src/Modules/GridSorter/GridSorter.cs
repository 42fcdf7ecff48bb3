/*
 * Switches a presentation between a normal layout and a "grid" layout by rewriting slide
 * properties, and keeps that state in presentation and slide tags. Two presentation tags hold the
 * mode flags. The ribbon reads them through GetPressed and flips them through OnActionToggle, and
 * each toggle then calls UpdateSlides at once. UpdateSlides also runs from the
 * PresentationBeforeSave handler that the first instance subscribes. UpdateSlides reads the flags,
 * then walks every slide in order. It backs up or restores each slide's transition and hidden
 * state. It removes stale hint and arrow shapes and adds the current ones. A flag carried from one
 * slide to the next decides where a back-arrow goes. Every COM object it fetches is released in
 * finally blocks.
 */
namespace telteZo.Modules.GridSorter
{
	using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
	using telteZo.Core;
	using telteZo.Helpers;
	using telteZo.Ribbon;
	using telteZo.Styles;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using System;
	using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Module subclass wired to the ribbon ids "ShowGridSorter", "ClientFriendly" and
    /// "NavigationArrows" through Execute, GetPressed and OnActionToggle.
    /// </summary>
    public class GridSorter : Module
    {
		// ***** CONSTANTS *****

        public const string TAG_NAVIGATION_ARROWS = "RENDAVO_GRIDSORTER_NAVIGATION_ARROWS";
        /// <summary>
        /// Presentation-level tag for the client-friendly mode, read the same way as the
        /// navigation-arrows tag.
        /// </summary>
        public const string TAG_CLIENT_FRIENDLY = "RENDAVO_GRIDSORTER_CLIENT_FRIENDLY";
        /// <summary>
        /// Slide-level tag holding "effect;duration" as it was before client-friendly mode first
        /// changed the slide, so the transition can be put back later.
        /// </summary>
        public const string TAG_TRANSITION_BACKUP = "RENDAVO_GRIDSORTER_TRANSITION_BACKUP";
        /// <summary>
        /// Slide-level tag holding "1" or "0" for the slide's hidden state before client-friendly
        /// mode changed it.
        /// </summary>
        public const string TAG_HIDDEN_BACKUP = "RENDAVO_GRIDSORTER_HIDDEN_BACKUP";
        /// <summary>
        /// Shapes are recognised only by this exact name, so any shape a user renames to it will
        /// also be kept, moved or deleted by UpdateSlides.
        /// </summary>
        public const string SHAPE_NAVIGATION_ARROW = "rendavo_gridsorter_navigation_arrow";
        public const string SHAPE_NAVIGATION_HINT = "rendavo_gridsorter_navigation_hint";
        /// <summary>
        /// Text written into the hint shape on slide 1. UpdateSlides rewrites the shape's text
        /// whenever it differs from this.
        /// </summary>
        private const string HINT_TEXT = "Grid mode active: Navigate to detail slides by pressing 'H'";

		// ***** FIELDS *****
		
		private static bool initialized = false;

		/// <summary>
		/// Holds the last form opened by ShowGridSorter. Each call replaces it with a new instance.
		/// </summary>
		private GridSorterForm form;

		/// <summary>
		/// The static flag makes only the first instance subscribe to PresentationBeforeSave, so
		/// later instances never add a second handler and UpdateSlides is not run twice per save.
		/// </summary>
		public GridSorter()
		{
			if (initialized) return;
			initialized = true;
			PptApp.PresentationBeforeSave += PptApp_PresentationBeforeSave;
		}

		/// <summary>
		/// Re-applies the grid layout right before every save, so slides added or reordered since
		/// the last toggle get matching transitions and arrows. Cancel is never set, so the save
		/// always goes on.
		/// </summary>
		private void PptApp_PresentationBeforeSave(Microsoft.Office.Interop.PowerPoint.Presentation Pres, ref bool Cancel)
		{
			// do not update slides when invisible or sharepoint link is currently edited or no write permission
			if (PptApp.Visible == Microsoft.Office.Core.MsoTriState.msoFalse || Helpers.PowerPointHelpers.IsSharePointOrPermissionReadOnly(Pres))
				return;

			UpdateSlides(Pres);
		}

        /// <summary>
        /// Idempotent sync: every property is compared before it is written, and old hint and arrow
        /// shapes are reused or deleted. Running it repeatedly with the same flags therefore leaves
        /// the slides in the same state. Turning client-friendly off restores and deletes the slide
        /// backups, and the next run sees no backup and does nothing more.
        /// </summary>
        public static void UpdateSlides(Presentation Pres)
        {
            // Both flags start false, so a missing or non-"1" tag means the mode is off and all
            // earlier changes get undone.
            bool clientFriendly = false;
            bool navArrows = false;

            // cache interop
            Tags presTags = null;
            Slides slides = null;
            PageSetup pageSettings = null;

            // Exceptions before or after the slide loop are swallowed. In that case the ribbon
            // controls are not invalidated, but the finally block still releases the collections.
            try
            {
                // *** SHOULD SLIDES BE UPDATED?

                // get active style and load settings
                Style style = StyleManager.GetStyle(Pres, false);
                // With no active style nothing is changed, not even a restore of backed-up
                // transitions.
                if (style == null)
                    return;

                // navigation arrow path exists?
                string navArrowPath = Path.Combine(style.Path, "NavigationArrow.emf");

                // A style folder without the arrow picture sets the path to null, which both
                // disables arrow insertion and makes the shape scan below delete every existing
                // arrow.
                if (!File.Exists(navArrowPath))
                    navArrowPath = null;

                // get tags from presentation
                presTags = Pres.Tags;
                slides = Pres.Slides;
                pageSettings = Pres.PageSetup;

                // Tag lookups on a missing name compare unequal to "1", so absent tags leave the
                // flags false.
                if (presTags[TAG_CLIENT_FRIENDLY] == "1")
                    clientFriendly = true;

                if (presTags[TAG_NAVIGATION_ARROWS] == "1")
                    navArrows = true;

                // *** CLIENT FRIENDLY MODE

                bool nextArrowOnDummySlide = false;

                // Slides are visited in index order, and nextArrowOnDummySlide carries state from
                // one slide to the next. When slide n gets a bottom arrow to a following "D"
                // slide, the flag makes slide n+1 (that "D" slide) get a top arrow linking back to
                // slide n.
                for (int slideNumber = 1; slideNumber <= slides.Count; slideNumber++)
                {
                    // cache interop
                    Slide slide = null;
                    Slide prevSlide = null;
                    Slide nextSlide = null;
                    SlideShowTransition tran = null;
                    Tags slideTags = null;
                    Shapes shapes = null;
                    Shape ngArrow1Shape = null;
                    ActionSettings actions = null;
                    ActionSetting action = null;
                    Hyperlink hyperlink = null;
                    Shape ngArrow2Shape = null;
                    ActionSettings actions2 = null;
                    ActionSetting action2 = null;
                    Hyperlink hyperlink2 = null;
                    Shape hintShape = null;
                    Microsoft.Office.Interop.PowerPoint.TextFrame2 hintFrame = null;
                    Microsoft.Office.Core.TextRange2 hintTextRange = null;
                    Microsoft.Office.Core.Font2 hintFont = null;
                    Microsoft.Office.Core.ParagraphFormat2 hintParagraphFormat = null;
                    Microsoft.Office.Core.FillFormat hintFill = null;
                    Microsoft.Office.Core.ColorFormat hintColor = null;

                    try
                    {
                        // loop through slides
                        slide = slides[slideNumber];

                        // prevSlide stays null on slide 1 and nextSlide stays null on the last
                        // slide. Later steps test these for null before building links.
                        if (slideNumber > 1)
                            prevSlide = slides[slideNumber - 1];

                        if (slideNumber < slides.Count)
                            nextSlide = slides[slideNumber + 1];

                        // get slide properties
                        tran = slide.SlideShowTransition;
                        slideTags = slide.Tags;
                        shapes = slide.Shapes;
                        // Despite its name, isDetailSlide is true for any layout id other than
                        // "D", and only "D" slides count as the ones reached through the arrows.
                        bool isDetailSlide = style.GetLayoutId(slide) != "D";
                        bool nextIsDummy = style.GetLayoutId(nextSlide) == "D";

                        // *** backup/restore original transition

                        string transitionBakup = slideTags[TAG_TRANSITION_BACKUP];

                        // The backup is written only once, while the tag is blank. Repeated runs
                        // in client-friendly mode therefore never overwrite the original
                        // transition with the forced one.
                        if (clientFriendly)
                        {
                            // Stores the effect as its integer value and the duration as text, for
                            // example "N;1.25" for an effect with value N and a 1.25 second
                            // duration.
                            if (string.IsNullOrWhiteSpace(transitionBakup))
                                slideTags.Add(TAG_TRANSITION_BACKUP, ((int)tran.EntryEffect).ToString() + ";" + tran.Duration.ToString());

                            // Non-"D" slides get a 0.5 second push-left transition. "D" slides get
                            // a 0.75 second push-up. Durations within 0.01 of the target are left
                            // alone.
                            if (isDetailSlide)
                            {
                                // apply start transition on the detail slides
                                if (tran.EntryEffect != PpEntryEffect.ppEffectPushLeft)
                                    tran.EntryEffect = PpEntryEffect.ppEffectPushLeft;

                                // The 0.01 tolerance avoids rewriting a float that only differs by
                                // rounding. For example, a stored 0.5000001 is kept.
                                if (Math.Abs(tran.Duration - 0.5) > 0.01)
                                    tran.Duration = 0.5f;
                            }
                            else
                            {
                                // apply start transition on the summary slides
                                if (tran.EntryEffect != PpEntryEffect.ppEffectPushUp)
                                    tran.EntryEffect = PpEntryEffect.ppEffectPushUp;

                                if (Math.Abs(tran.Duration - 0.75) > 0.01)
                                    tran.Duration = 0.75f;
                            }
                        }
                        else if (!string.IsNullOrWhiteSpace(transitionBakup))
                        {
                            // A backup that does not split into exactly two parts is not applied,
                            // but the tag is still deleted below, so the original transition is
                            // lost.
                            string[] transitionParts = transitionBakup.Split(';');

                            // restore original start transition
                            if (transitionParts.Length == 2)
                            {
                                // ParseInt falls back to 0 when the first part is not a number,
                                // and that value is then cast to PpEntryEffect and applied.
                                PpEntryEffect savedEffectId = (PpEntryEffect)FileHelpers.ParseInt(transitionParts[0], 0);

                                if (tran.EntryEffect != savedEffectId)
                                    tran.EntryEffect = savedEffectId;

                                // A duration that does not parse falls back to 0.75, the same
                                // value client-friendly mode uses for "D" slides.
                                float savedDuration = FileHelpers.ParseFloat(transitionParts[1], 0.75f);

                                if (Math.Abs(tran.Duration - savedDuration) > 0.01)
                                    tran.Duration = savedDuration;
                            }

                            // backup is no longer needed
                            slideTags.Delete(TAG_TRANSITION_BACKUP);
                        }

                        // *** backup/restore "Hidden" slide property

                        string hiddenBakup = slideTags[TAG_HIDDEN_BACKUP];

                        // As with transitions, the hidden-state backup is taken only on the first
                        // client-friendly run, so later runs keep the user's original value.
                        if (clientFriendly)
                        {
                            if (string.IsNullOrWhiteSpace(hiddenBakup))
                                slideTags.Add(TAG_HIDDEN_BACKUP, tran.Hidden == MsoTriState.msoTrue ? "1" : "0");

                            // hidden for all but the detail slides
                            MsoTriState hidden = isDetailSlide ? MsoTriState.msoFalse : MsoTriState.msoTrue;

                            // Result of the mode: non-"D" slides stay visible in the slide show
                            // and "D" slides are hidden. They are reached only through the arrow
                            // hyperlinks.
                            if (tran.Hidden != hidden)
                                tran.Hidden = hidden;
                        }
                        else
                        {
                            // With no backup tag the hidden state is left as it is, so slides the
                            // mode never touched keep whatever the user set.
                            if (!string.IsNullOrWhiteSpace(hiddenBakup))
                            {
                                // restore original setting
                                MsoTriState originalHidden = FileHelpers.ParseBool(hiddenBakup, false) ? MsoTriState.msoTrue : MsoTriState.msoFalse;

                                if (tran.Hidden != originalHidden)
                                    tran.Hidden = originalHidden;

                                // backup is no longer needed
                                slideTags.Delete(TAG_HIDDEN_BACKUP);
                            }
                        }

                        // *** insert/remove navigation arrows (useful for both modes)

                        for (int i = shapes.Count; i > 0; i--)
                        {
                            // The loop counts down from shapes.Count, so deleting shape i never
                            // shifts the index of a shape not yet visited.
                            Shape sh = null;

                            try
                            {
                                // A failure on one shape is swallowed and the scan continues with
                                // the next index.
                                sh = shapes[i];

                                // Keeps at most one arrow at each position and only when that
                                // arrow is still wanted. Any further arrow, or one in the wrong
                                // place, is deleted and later re-added by AddPicture.
                                if (sh.Name == SHAPE_NAVIGATION_ARROW)
                                {
                                    // The position test is |Top + Height/2| < 1. It matches the
                                    // placement below, which sets Top to -Height/2. For example, a
                                    // 40 pt arrow must sit at Top -20 within 1 pt. The bottom test
                                    // likewise expects Top = SlideHeight - Height/2.
                                    if (ngArrow1Shape == null && navArrows && navArrowPath != null && !isDetailSlide && nextArrowOnDummySlide && Math.Abs(sh.Top - -sh.Height / 2f) < 1f)

                                        ngArrow1Shape = sh;

                                    else if (ngArrow2Shape == null && navArrows && navArrowPath != null && nextSlide != null && nextIsDummy && Math.Abs(sh.Top - (pageSettings.SlideHeight - sh.Height / 2)) < 1f)

                                        ngArrow2Shape = sh;

                                    else
                                        sh.Delete();
                                }
                                else if (sh.Name == SHAPE_NAVIGATION_HINT)
                                {
                                    // Only one hint on slide 1 in client-friendly mode survives.
                                    // Hints on other slides, or on any slide when the mode is off,
                                    // are deleted.
                                    if (hintShape == null && slideNumber == 1 && clientFriendly)
                                        hintShape = sh;
                                    else
                                        sh.Delete();
                                }
                            }
                            catch { }
                            finally
                            {
                                // Shapes kept for reuse are not released here. The slide-level
                                // finally releases them after they have been updated.
                                if (sh != null && sh != ngArrow1Shape && sh != ngArrow2Shape && sh != hintShape)
                                    Marshal.ReleaseComObject(sh);
                            }
                        }

                        // *** add navigation hint
                        if (slideNumber == 1 && clientFriendly)
                        {
                            // Puts the hint's right edge on the slide's right edge, 25 pt above
                            // the top border. For example, with SlideWidth 960 it gets Left 560,
                            // Top -25, 400 x 20 pt.
                            float hintLeft = pageSettings.SlideWidth - 400;
                            float hintTop = -25;
                            float hintWidth = 400;
                            float hintHeight = 20;

                            // A reused hint is moved or resized only when it is off by more than 1
                            // pt from the target box.
                            if (hintShape == null)
                            {
                                hintShape = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, hintLeft, hintTop, hintWidth, hintHeight);
                                hintShape.Name = SHAPE_NAVIGATION_HINT;
                            }
                            else
                            {
                                // compare and update
                                if (Math.Abs(hintShape.Left - hintLeft) > 1)
                                    hintShape.Left = hintLeft;

                                if (Math.Abs(hintShape.Top - hintTop) > 1)
                                    hintShape.Top = hintTop;

                                if (Math.Abs(hintShape.Width - hintWidth) > 1)
                                    hintShape.Width = hintWidth;

                                if (Math.Abs(hintShape.Height - hintHeight) > 1)
                                    hintShape.Height = hintHeight;
                            }

                            // The hint is shown as bare text: no fill, no outline, no word wrap
                            // and no autosize, so the fixed 400 x 20 box is kept.
                            if (hintShape.Fill.Visible != MsoTriState.msoFalse)
                                hintShape.Fill.Visible = MsoTriState.msoFalse;

                            if (hintShape.Line.Visible != MsoTriState.msoFalse)
                                hintShape.Line.Visible = MsoTriState.msoFalse;

                            // Each TextFrame2 sub-object is stored in a variable so the finally
                            // block can release it. Chaining the properties would leave unreleased
                            // COM references.
                            hintFrame = hintShape.TextFrame2;

                            if (hintFrame.WordWrap != MsoTriState.msoFalse)
                                hintFrame.WordWrap = MsoTriState.msoFalse;

                            if (hintFrame.AutoSize != MsoAutoSize.msoAutoSizeNone)
                                hintFrame.AutoSize = MsoAutoSize.msoAutoSizeNone;

                            hintTextRange = hintFrame.TextRange;

                            // Rewrites the text only when it differs, so a user edit of the hint
                            // is reverted on the next update.
                            if (hintTextRange.Text != HINT_TEXT)
                                hintTextRange.Text = HINT_TEXT;

                            hintParagraphFormat = hintTextRange.ParagraphFormat;

                            if (hintParagraphFormat.Alignment != MsoParagraphAlignment.msoAlignRight)
                                hintParagraphFormat.Alignment = MsoParagraphAlignment.msoAlignRight;

                            hintFont = hintTextRange.Font;

                            // Font size is set to 12 unless it is already within 0.1 pt of 12. The
                            // text is then forced to bold and right alignment.
                            if (Math.Abs(hintFont.Size - 12) > 0.1)
                                hintFont.Size = 12;

                            if (hintFont.Bold != MsoTriState.msoTrue)
                                hintFont.Bold = MsoTriState.msoTrue;

                            hintFill = hintFont.Fill;
                            hintColor = hintFill.ForeColor;

                            // The text colour is compared as a single RGB integer and written only
                            // when it differs.
                            if (hintColor.RGB != 2501312)
                                hintColor.RGB = 2501312;
                        }

                        // Everything in this block, including the update of the carried flag, is
                        // skipped when arrows are off or the picture file is missing. In that case
                        // the flag keeps its previous value.
                        if (navArrows && navArrowPath != null)
                        {
                            // True only when the previous slide added a bottom arrow to this "D"
                            // slide, so each top arrow pairs with the arrow that leads here.
                            if (!isDetailSlide && nextArrowOnDummySlide)
                            {
                                // show on detail slide
                                if (ngArrow1Shape == null)
                                {
                                    // Width and Height -1 make PowerPoint insert the picture at
                                    // its native size. The picture is embedded rather than linked,
                                    // so the file is not needed after insertion.
                                    ngArrow1Shape = shapes.AddPicture(
                                        FileName: navArrowPath,
                                        LinkToFile: MsoTriState.msoFalse,
                                        SaveWithDocument: MsoTriState.msoTrue,
                                        Left: 0, Top: 0, Width: -1, Height: -1);

                                    // Centres the arrow horizontally. For example, with SlideWidth
                                    // 960 and a 40 pt wide arrow, Left is 460.
                                    ngArrow1Shape.Left = pageSettings.SlideWidth / 2 - ngArrow1Shape.Width / 2;
                                    // Half of the arrow sits above the slide's top edge.
                                    ngArrow1Shape.Top = -ngArrow1Shape.Height / 2;
                                    ngArrow1Shape.Name = SHAPE_NAVIGATION_ARROW;
                                }

                                // add navigation back action
                                if (prevSlide != null)
                                {
                                    // (SlideID mandatory, delay '9999' useful for VBS check)
                                    actions = ngArrow1Shape.ActionSettings;
                                    // Only the mouse-click action is set. Mouse-over actions are
                                    // left unchanged.
                                    action = actions[PpMouseActivation.ppMouseClick];

                                    if (action.Action != PpActionType.ppActionHyperlink)
                                        action.Action = PpActionType.ppActionHyperlink;

                                    hyperlink = action.Hyperlink;

                                    if (hyperlink.Address != null)
                                        hyperlink.Address = null;

                                    // The sub-address is rewritten only when it does not start
                                    // with the target SlideID and a comma. With SlideID 257, any
                                    // value starting "257," is kept as is. Because links target
                                    // SlideID, a link stays with the same slide after it moves.
                                    if (hyperlink.SubAddress == null || !hyperlink.SubAddress.StartsWith(prevSlide.SlideID + ","))
                                        hyperlink.SubAddress = prevSlide.SlideID + ",9999,$?!§$";
                                }
                            }

                            // The bottom arrow goes on any slide whose next slide is a "D" slide,
                            // including a "D" slide followed by another "D".
                            if (nextSlide != null && nextIsDummy)
                            {
                                // show on summary slide
                                if (ngArrow2Shape == null)
                                {
                                    // Inserted the same way as the top arrow, but placed so half
                                    // of it hangs below the bottom edge.
                                    ngArrow2Shape = shapes.AddPicture(
                                        FileName: navArrowPath,
                                        LinkToFile: MsoTriState.msoFalse,
                                        SaveWithDocument: MsoTriState.msoTrue,
                                        Left: 0, Top: 0, Width: -1, Height: -1);

                                    ngArrow2Shape.Left = pageSettings.SlideWidth / 2 - ngArrow2Shape.Width / 2;
                                    // For example, with SlideHeight 540 and a 40 pt tall arrow,
                                    // Top is 520.
                                    ngArrow2Shape.Top = pageSettings.SlideHeight - (ngArrow2Shape.Height / 2);
                                    ngArrow2Shape.Name = SHAPE_NAVIGATION_ARROW;
                                }

                                // add navigation forward action
                                actions2 = ngArrow2Shape.ActionSettings;
                                action2 = actions2[PpMouseActivation.ppMouseClick];

                                if (action2.Action != PpActionType.ppActionHyperlink)
                                    action2.Action = PpActionType.ppActionHyperlink;

                                hyperlink2 = action2.Hyperlink;

                                if (hyperlink2.Address != null)
                                    hyperlink2.Address = null;

                                // The forward link targets nextSlide by SlideID with the same
                                // rewrite rule as the back link. When a bottom arrow is added or
                                // refreshed here, the flag is set so the next slide gets its
                                // return arrow.
                                if (hyperlink2.SubAddress == null || !hyperlink2.SubAddress.StartsWith(nextSlide.SlideID + ","))
                                    hyperlink2.SubAddress = nextSlide.SlideID + ",9999,$?!§$";

                                // toogle flag for next detail slide
                                nextArrowOnDummySlide = true;
                            }
                            else
                            {
                                // toogle flag for next detail slide
                                nextArrowOnDummySlide = false;
                            }
                        }
                    }
                    catch { }
                    finally
                    {
                        // Children are released before the objects they came from, ending with the
                        // slides. This runs after every slide even when an exception cut the
                        // slide's work short, so no COM reference is held across iterations.
                        if (hintColor != null)
                            Marshal.ReleaseComObject(hintColor);

                        if (hintFill != null)
                            Marshal.ReleaseComObject(hintFill);

                        if (hintParagraphFormat != null)
                            Marshal.ReleaseComObject(hintParagraphFormat);

                        if (hintFont != null)
                            Marshal.ReleaseComObject(hintFont);

                        if (hintTextRange != null)
                            Marshal.ReleaseComObject(hintTextRange);

                        if (hintFrame != null)
                            Marshal.ReleaseComObject(hintFrame);

                        if (hintShape != null)
                            Marshal.ReleaseComObject(hintShape);

                        if (hyperlink2 != null)
                            Marshal.ReleaseComObject(hyperlink2);

                        if (action2 != null)
                            Marshal.ReleaseComObject(action2);

                        if (actions2 != null)
                            Marshal.ReleaseComObject(actions2);

                        if (ngArrow2Shape != null)
                            Marshal.ReleaseComObject(ngArrow2Shape);

                        if (hyperlink != null)
                            Marshal.ReleaseComObject(hyperlink);

                        if (action != null)
                            Marshal.ReleaseComObject(action);

                        if (actions != null)
                            Marshal.ReleaseComObject(actions);

                        if (ngArrow1Shape != null)
                            Marshal.ReleaseComObject(ngArrow1Shape);

                        if (shapes != null)
                            Marshal.ReleaseComObject(shapes);

                        if (slideTags != null)
                            Marshal.ReleaseComObject(slideTags);

                        if (tran != null)
                            Marshal.ReleaseComObject(tran);

                        if (nextSlide != null)
                            Marshal.ReleaseComObject(nextSlide);

                        if (prevSlide != null)
                            Marshal.ReleaseComObject(prevSlide);

                        if (slide != null)
                            Marshal.ReleaseComObject(slide);
                    }
                }

                // Makes the ribbon query GetPressed again so both toggle buttons reflect the tag
                // values just used.
                RibbonManager.InvalidateControl("telteZo.GridSorter.ClientFriendly");
                RibbonManager.InvalidateControl("telteZo.GridSorter.NavigationArrows");
            }
            catch { }
            finally
            {
                // release
                if (pageSettings != null)
                    Marshal.ReleaseComObject(pageSettings);

                // pageSettings, slides and presTags are the only outer COM objects, and each is
                // released only if it was fetched.
                if (slides != null)
                    Marshal.ReleaseComObject(slides);

                if (presTags != null)
                    Marshal.ReleaseComObject(presTags);
            }
        }

		// ***** METHODS *****
		
		public override void Execute(string id, object sender, string tag)
		{
			// Only "ShowGridSorter" is handled. Any other id does nothing.
			if (id == "ShowGridSorter")
				ShowGridSorter();
		}
		
		private void ShowGridSorter()
		{
            // Stops silently when there is no suitable active presentation, as judged by
            // HasActivePresentation.
            if (!PowerPointHelpers.HasActivePresentation(true, true))
                return;

            // check cap
            int cap = Settings.Read("capGridSorter", 0);

            // A cap of 0, which is the default when the setting is absent, disables the
            // slide-count limit.
            if (cap != 0)
			{
				Presentation ppPres = null;
				Slides slides = null;
				
				try
				{
					ppPres = PptApp.ActivePresentation;
					slides = ppPres.Slides;

					// With more slides than the cap, a message shows the cap value and the form is
					// not opened. The finally block still runs on this return.
					if (slides.Count > cap)
                    {
                        UiHelpers.ShowInformation(string.Format(ResourceManager.GetString("GridSorter_Cap"), cap), FormLocation.NearCursor, false);
                        return;
                    }
				}
				catch { }
				finally
				{
					Marshal.ReleaseComObject(slides);
					Marshal.ReleaseComObject(ppPres);
				}
			}
			
			// Opens a new modeless form each time, centred through PowerPointHelpers.
			form = new GridSorterForm();
            PowerPointHelpers.CenterForm(form);
            form.Show();
		}
		
		/// <summary>
		/// Reports a button as pressed when its tag is non-blank. Unknown ids, no active
		/// presentation or any COM error all return false.
		/// </summary>
		public override bool GetPressed(string id, string tag = null, object control = null)
		{
			Presentation ppPres = null;
			Tags tags = null;
			
			try
			{
				ppPres = PptApp.ActivePresentation;
				tags = ppPres.Tags;
				
                switch (id)
                {
                    case "ClientFriendly":
                        // Any non-blank value counts as pressed here, while UpdateSlides applies
                        // the mode only for "1". OnActionToggle writes only "1".
                        return !string.IsNullOrWhiteSpace(tags[TAG_CLIENT_FRIENDLY]);

                    case "NavigationArrows":
                        return !string.IsNullOrWhiteSpace(tags[TAG_NAVIGATION_ARROWS]);
                }
			}
			catch { }
			finally
			{
				if (tags != null)
					Marshal.ReleaseComObject(tags);

				if (ppPres != null)
					Marshal.ReleaseComObject(ppPres);
			}
			
			return false;
		}

        /// <summary>
        /// The pressed argument is ignored. The tag's current value decides the flip: a non-blank
        /// tag is deleted, otherwise "1" is added.
        /// </summary>
        public override void OnActionToggle(string id, bool pressed, string tag = null, object control = null)
        {
            if (!PowerPointHelpers.HasActivePresentation(true, true))
                return;

            Presentation ppPres = null;
            Tags tags = null;

            try
            {
                ppPres = PptApp.ActivePresentation;
                tags = ppPres.Tags;

                switch (id)
                {
                    case "ClientFriendly":

                        // Deleting the tag turns the mode off. The next UpdateSlides then restores
                        // each slide's backed-up transition and hidden state and removes the hint.
                        if (!string.IsNullOrWhiteSpace(tags[TAG_CLIENT_FRIENDLY]))
                            tags.Delete(TAG_CLIENT_FRIENDLY);
                        else
                            tags.Add(TAG_CLIENT_FRIENDLY, "1");

                        break;

                    case "NavigationArrows":

                        if (!string.IsNullOrWhiteSpace(tags[TAG_NAVIGATION_ARROWS]))
                            tags.Delete(TAG_NAVIGATION_ARROWS);
                        else
                            tags.Add(TAG_NAVIGATION_ARROWS, "1");

                        break;
                }

                // Applies the new flag to all slides at once. UpdateSlides then invalidates the
                // two ribbon controls so their pressed state refreshes.
                UpdateSlides(ppPres);
            }
            catch { }
            finally
            {
                if (tags != null)
                    Marshal.ReleaseComObject(tags);

                if (ppPres != null)
                    Marshal.ReleaseComObject(ppPres);
            }
        }
    }
}
