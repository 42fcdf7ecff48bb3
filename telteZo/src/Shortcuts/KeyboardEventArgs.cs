namespace telteZo.Shortcuts
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Raw key press data passed to Keyboard listeners; values are fixed when created.
    /// </summary>
    public class KeyboardEventArgs : EventArgs
    {
        public Keys Key { get; private set; }

        public bool Alt { get; private set; }

        public bool Ctrl { get; private set; }

        public bool Shift { get; private set; }

        public bool Handled { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardEventArgs"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="alt">if set to <c>true</c> [alt].</param>
        /// <param name="ctrl">if set to <c>true</c> [ctrl].</param>
        /// <param name="shift">if set to <c>true</c> [shift].</param>
        public KeyboardEventArgs(Keys key, bool alt, bool ctrl, bool shift)
        {
            Key = key;
            Alt = alt;
            Ctrl = ctrl;
            Shift = shift;
        }
    }
}
