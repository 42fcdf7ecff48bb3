using System.Collections.Generic;
using System.Xml;
using telteZo.Helpers;

namespace telteZo.Styles
{
    /// <summary>
    /// The text levels of a style, keyed by their 1-based index attribute.
    /// </summary>
    public class Levels : Dictionary<int, Level>
    {
        public Levels(XmlElement xLevels)
        {
            foreach (XmlElement xLevel in xLevels.SelectNodes("level"))
            {
                Level level = new Level(xLevel);
                // The first level with an index wins.
                if (!ContainsKey(level.Index))
                    Add(level.Index, level);
            }
        }
    }
}
