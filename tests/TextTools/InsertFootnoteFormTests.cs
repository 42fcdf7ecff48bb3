using System.Windows.Forms;
using telteZo.Modules.TextTools;
using Xunit;

namespace Tests.TextTools
{
    /// <summary>
    /// The footnote dialog takes its number from one digit key; Esc closes it without one.
    /// </summary>
    public class InsertFootnoteFormTests
    {
        private class Keyed : InsertFootnoteForm
        {
            public void Press(char key) => OnKeyPress(new KeyPressEventArgs(key));
        }

        [Theory]
        [InlineData('3', 3, false)]
        [InlineData((char)27, -1, false)]
        [InlineData('a', -1, true)]
        public void DigitKeyPicksTheNumber(char key, int number, bool stillOpen)
        {
            using (var form = new Keyed())
            {
                form.Show();
                form.Press(key);

                Assert.Equal(number, form.FootnoteNumber);
                Assert.Equal(stillOpen, form.Visible);
            }
        }
    }
}
