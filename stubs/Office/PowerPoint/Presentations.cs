// Stand-in for Microsoft.Office.Interop.PowerPoint.Presentations: Add makes an empty presentation, Open reads the host's plain file format.
using System;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Presentations : ComCollection<Presentation>
    {
        private readonly Application app;

        internal Presentations(Application app) { this.app = app; Parent = app; }

        public Application Application => app;

        internal override string NameOf(Presentation item) => item.Name;

        public override Presentation Item(object index)
        {
            if (index is string s)
                foreach (var p in Items)
                    if (string.Equals(p.FullName, s, StringComparison.OrdinalIgnoreCase))
                        return p;
            return base.Item(index);
        }

        public Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            var pres = new Presentation(app);
            pres.Name = "Presentation" + (++created);
            Items.Add(pres);
            if (WithWindow == MsoTriState.msoTrue)
                pres.NewWindow();
            app.OnNew(pres);
            return pres;
        }

        private int created;

        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            var pres = PresentationFile.Load(app, FileName);
            pres.ReadOnly = ReadOnly == MsoTriState.msoTrue ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            if (Untitled == MsoTriState.msoTrue)
            {
                pres.FullName = pres.Name = System.IO.Path.GetFileNameWithoutExtension(FileName);
                pres.Path = "";
            }
            Items.Add(pres);
            if (WithWindow == MsoTriState.msoTrue)
                pres.NewWindow();
            app.OnOpen(pres);
            return pres;
        }
    }
}
