using System.Windows.Forms;
using telteZo.Helpers;

namespace telteZo.Modules.MagicResizer
{
    public class MagicResizer : Module
    {
        /// <summary>
        /// Does nothing when a diagram graphic is selected, even if plain shapes are selected
        /// alongside it.
        /// </summary>
        public override void Execute(string id, object sender, string tag)
        {
            if (PowerPointHelpers.HasSmartArtSelection())
            {
                return;
            }

            // Auf Formen beschränken, die noch nicht gruppiert sind. Auch Platzhalter und verschachtelte Gruppen außen vor lassen,
            // da sich die sonst nicht mehr entruppieren lassen.
            if (PowerPointHelpers.HasShapeSelection(1, int.MaxValue))
            {
                // The dialog runs inside the unlock callback, so the shapes stay unlocked exactly
                // while it is open.
                UnlockShapeHelpers.Unlock(() =>
                {
                    using (var frm = new MagicResizerForm())
                    {
                        PowerPointHelpers.GlueFormToTaskPane(frm);
                        // Modal, so Execute returns only after the dialog closes; using disposes
                        // it afterwards.
                        frm.ShowDialog();
                    }
                });
            }
        }
    }
}
