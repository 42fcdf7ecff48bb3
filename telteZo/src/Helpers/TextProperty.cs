using System;

namespace telteZo.Helpers
{
    /// <summary>
    /// A run of text with the formatting that applies to it (parsed from simple HTML or read from
    /// a font).
    /// </summary>
    public class TextProperty
    {
        public string Text { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public BulletType BulletType { get; set; }
        public bool Superscript { get; set; }
        public bool Subscript { get; set; }
        public bool Block { get; set; }

        public TextProperty(string text, bool bold, bool italic, bool underline)
            : this(text, bold, italic, underline, BulletType.None, false, false, false)
        {
        }

        /// <summary>
        /// The type argument only tells this overload apart; the text is the second argument.
        /// </summary>
        public TextProperty(Type type, string text, bool bold, bool italic, bool underline)
            : this(text, bold, italic, underline)
        {
        }

        public TextProperty(string text, bool bold, bool italic, bool underline, BulletType bulletType, bool superscript, bool subscript, bool block)
        {
            Text = text;
            Bold = bold;
            Italic = italic;
            Underline = underline;
            BulletType = bulletType;
            Superscript = superscript;
            Subscript = subscript;
            Block = block;
        }
    }
}
