/*
 * Keeps the advanced-settings widgets of the save-options form in step with the stored defaults.
 * Each default widget's change handler writes its value to Settings, under a key ending in
 * "Complete" for the complete variant. UpdateAdvancedSettings chooses the complete or plain set of
 * defaults by IsComplete. Until the advanced tab has been selected, it copies those defaults into
 * the advanced widgets. After that, it only marks the tab with a warning icon and tooltip when any
 * widget differs from them. Layout edits trigger that update, and tab selection flips between
 * copying and comparing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraTab;
using telteZo.Core;
using telteZo.Resources;

using Resx = telteZo.Resources.Modules.ExtractSlides.SaveOptionsForm;

namespace telteZo.Modules.ExtractSlides
{
    public partial class SaveOptionsForm : XtraForm
    {
        private void UpdateAdvancedSettings()
        {
            // We cache the variables instead of checking IsComplete repeatedly so that
            // we can just copy their values out to the relevant widgets.
            var isComplete = IsComplete;
            var speakerNotes = isComplete ? DefaultCompleteSpeakerNotesCheck.Checked : DefaultSpeakerNotesCheck.Checked;
            var agenda = isComplete ? DefaultCompleteAgendaCheck.Checked : DefaultAgendaCheck.Checked;
            // Sections are read and compared as list indexes, not as the remapped number the
            // handlers store in Settings.
            var sections = isComplete ? DefaultCompleteSectionsEdit.SelectedIndex : DefaultSectionsEdit.SelectedIndex;
            var hidden = isComplete ? DefaultCompleteHiddenObjectsCheck.Checked : DefaultHiddenObjectsCheck.Checked;
            var alternativeTexts = isComplete ? DefaultCompleteAlternativeTextsCheck.Checked : DefaultAlternativeTextsCheck.Checked;
            // advancedClicked is set only by Tabs_SelectedPageChanged, so after the user has seen
            // the advanced page, a layout change no longer overwrites their choices there.
            if (!advancedClicked)
            {
                // Advanced page has not been viewed, copy all values to the
                // relevant widgets.
                SpeakerNotesCheck.Checked = speakerNotes;
                AgendaCheck.Checked = agenda;
                SectionsEdit.SelectedIndex = sections;
                HiddenObjectsCheck.Checked = hidden;
                AlternativeTextsCheck.Checked = alternativeTexts;
                return;
            }

            // Advanced page has been viewed, check the settings widgets against the existing
            // settings and decide whether or not to count them as overridden
            if (SpeakerNotesCheck.Checked != speakerNotes ||
                AgendaCheck.Checked != agenda ||
                SectionsEdit.SelectedIndex != sections ||
                HiddenObjectsCheck.Checked != hidden ||
                AlternativeTextsCheck.Checked != alternativeTexts
            )
            {
                AdvancedPage.Image = Resx.Warning;
                AdvancedPage.Tooltip = resources.GetString("AdvancedPage_Tooltip");
            }
            else
            {
                // Clearing both restores the plain tab as soon as all five values match the
                // defaults again.
                AdvancedPage.Image = null;
                AdvancedPage.Tooltip = null;
            }
        }

        private void DefaultCompleteSpeakerNotesCheck_CheckedChanged(object sender, EventArgs e)
        {
            // While populatingAdvanced is set, changes to this widget are not written to Settings,
            // and the same guard appears in every default handler below.
            if (populatingAdvanced) return;
            Settings.Write("extractDeleteSpeakerNotesComplete", DefaultCompleteSpeakerNotesCheck.Checked);
        }

        private void DefaultSpeakerNotesCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (populatingAdvanced) return;
            Settings.Write("extractDeleteSpeakerNotes", DefaultSpeakerNotesCheck.Checked);
        }

        private void DefaultCompleteAgendaCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (populatingAdvanced) return;
            Settings.Write("extractDeleteAgendaComplete", DefaultCompleteAgendaCheck.Checked);
        }

        private void DefaultAgendaCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (populatingAdvanced) return;
            Settings.Write("extractDeleteAgenda", DefaultAgendaCheck.Checked);
        }

        private void DefaultCompleteSectionsEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (populatingAdvanced) return;
            // Stores the absolute value of index minus 3, so indexes 0, 1, 2 and 3 are saved as 3,
            // 2, 1 and 0, which reverses the list order.
            Settings.Write("extractDeleteSectionsComplete", Math.Abs(DefaultCompleteSectionsEdit.SelectedIndex - 3));
        }

        private void DefaultSectionsEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (populatingAdvanced) return;
            // Same reversed mapping as the complete variant: for example, index 1 is saved as 2.
            Settings.Write("extractDeleteSections", Math.Abs(DefaultSectionsEdit.SelectedIndex - 3));
        }

        private void DefaultCompleteHiddenObjectsCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (populatingAdvanced) return;
            Settings.Write("extractDeleteHiddenObjectsComplete", DefaultCompleteHiddenObjectsCheck.Checked);
        }

        private void DefaultHiddenObjectsCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (populatingAdvanced) return;
            Settings.Write("extractDeleteHiddenObjects", DefaultHiddenObjectsCheck.Checked);
        }

        private void DefaultCompleteAlternativeTextsCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (populatingAdvanced) return;
            Settings.Write("extractDeleteAlternativeTextsComplete", DefaultCompleteAlternativeTextsCheck.Checked);
        }

        private void DefaultAlternativeTextsCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (populatingAdvanced) return;
            Settings.Write("extractDeleteAlternativeTexts", DefaultAlternativeTextsCheck.Checked);
        }

        private void LayoutEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Re-runs the copy or the comparison against whichever defaults IsComplete now
            // selects.
            UpdateAdvancedSettings();
        }

        private void Tabs_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // The flag is only ever set here, never cleared, so once the page has been viewed the
            // form stays in comparison mode.
            if (e.Page == AdvancedPage) advancedClicked = true;
        }

        protected override void Dispose(bool disposing)
        {
            // The designer components are released only on an explicit Dispose call, when
            // disposing is true, and not from a finalizer.
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }
    }
}
