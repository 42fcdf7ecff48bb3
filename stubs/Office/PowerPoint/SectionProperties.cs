// Stand-in for Microsoft.Office.Interop.PowerPoint.SectionProperties: named sections, each starting at a slide.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SectionProperties
    {
        private readonly List<string> names = new List<string>();
        private readonly List<int> firsts = new List<int>();

        private readonly List<string> ids = new List<string>();
        private readonly Presentation pres;

        internal SectionProperties(Presentation pres) { this.pres = pres; }

        public int Count => names.Count;

        public string SectionID(int sectionIndex) => ids[sectionIndex - 1];

        /// <summary>Slides from the section's first slide up to the next section's.</summary>
        public int SlidesCount(int sectionIndex) => (sectionIndex < firsts.Count ? firsts[sectionIndex] : pres.Slides.Count + 1) - firsts[sectionIndex - 1];

        public string Name(int sectionIndex) => names[sectionIndex - 1];

        public int FirstSlide(int sectionIndex) => firsts[sectionIndex - 1];

        public int AddBeforeSlide(int SlideIndex, string sectionName)
        {
            int i = 0;
            while (i < firsts.Count && firsts[i] < SlideIndex) i++;
            names.Insert(i, sectionName);
            firsts.Insert(i, SlideIndex);
            ids.Insert(i, "{" + System.Guid.NewGuid().ToString().ToUpperInvariant() + "}");
            return i + 1;
        }

        public int AddSection(int sectionIndex, string sectionName = "")
        {
            names.Insert(sectionIndex - 1, sectionName);
            ids.Insert(sectionIndex - 1, "{" + System.Guid.NewGuid().ToString().ToUpperInvariant() + "}");
            firsts.Insert(sectionIndex - 1, sectionIndex > 1 ? firsts[sectionIndex - 2] : 1);
            return sectionIndex;
        }

        public void Rename(int sectionIndex, string sectionName) => names[sectionIndex - 1] = sectionName;

        /// <summary>
        /// deleteSlides is ignored and slides always stay, unlike PowerPoint, which also deletes
        /// the section's slides when it is true.
        /// </summary>
        public void Delete(int sectionIndex, bool deleteSlides)
        {
            names.RemoveAt(sectionIndex - 1);
            ids.RemoveAt(sectionIndex - 1);
            firsts.RemoveAt(sectionIndex - 1);
        }
    }
}
