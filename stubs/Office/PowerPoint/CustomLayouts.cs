// Stand-in for Microsoft.Office.Interop.PowerPoint.CustomLayouts.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class CustomLayouts : ComCollection<CustomLayout>
    {
        private readonly Master master;

        internal CustomLayouts(Master master) { this.master = master; Parent = master; }

        internal override string NameOf(CustomLayout item) => item.Name;

        internal CustomLayout Add(int index, string name, PpSlideLayout type)
        {
            var l = new CustomLayout(master, name, type);
            Items.Insert(System.Math.Min(index - 1, Items.Count), l);
            if (type == PpSlideLayout.ppLayoutTitle || type == PpSlideLayout.ppLayoutText || type == PpSlideLayout.ppLayoutTitleOnly)
                l.Shapes.AddPlaceholder(type == PpSlideLayout.ppLayoutTitle ? PpPlaceholderType.ppPlaceholderCenterTitle : PpPlaceholderType.ppPlaceholderTitle, 66, 29, 828, 105);
            if (type == PpSlideLayout.ppLayoutText)
                l.Shapes.AddPlaceholder(PpPlaceholderType.ppPlaceholderBody, 66, 144, 828, 343);
            return l;
        }

        public CustomLayout Add(int Index) => Add(Index, "Custom Layout", PpSlideLayout.ppLayoutCustom);
    }
}
