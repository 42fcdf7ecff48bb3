using telteZo.Helpers;
using Xunit;
using Result = telteZo.Helpers.FormatHelpers.CheckNumberFormatResult;

namespace Tests.Helpers
{
    /// <summary>
    /// Telling the decimal separator of a set of numbers.
    /// </summary>
    public class CheckNumberFormatTests
    {
        /// <summary>
        /// Each row gives the expected verdict for the texts checked together. A separator that
        /// repeats, as in 1.234.567, can only group thousands, so the other one is the decimal
        /// separator. A single 1,234 could be read either way.
        /// </summary>
        [Theory]
        [InlineData(Result.DecimalSeparatorPeriod, "1.5", "2")]
        [InlineData(Result.DecimalSeparatorComma, "1,5", "3")]
        [InlineData(Result.DecimalSeparatorPeriod, "1,234.5")]
        [InlineData(Result.DecimalSeparatorComma, "1.234,5")]
        [InlineData(Result.DecimalSeparatorComma, "1.234.567")]
        [InlineData(Result.DecimalSeparatorComma, "-3,25 %", "€ 4,5")]
        [InlineData(Result.Ambiguous, "1,234")]
        [InlineData(Result.Ambiguous, "1.234", "17")]
        [InlineData(Result.Mixed, "1,5", "2.5")]
        [InlineData(Result.Invalid, "abc", "1")]
        [InlineData(Result.Invalid, "1.2.3")]
        [InlineData(Result.Invalid, "", " ")]
        public void FindsTheDecimalSeparator(Result expected, params string[] texts)
        {
            Assert.Equal(expected, FormatHelpers.CheckNumberFormat(texts));
        }

        [Fact]
        public void IgnoringInvalidSkipsTextsThatAreNoNumbers()
        {
            Assert.Equal(Result.DecimalSeparatorPeriod, FormatHelpers.CheckNumberFormat(new[] { "Total", "1.5", "" }, true));
            // Even with invalid texts ignored, a set that holds no number at all is still Invalid.
            Assert.Equal(Result.Invalid, FormatHelpers.CheckNumberFormat(new[] { "Total" }, true));
        }

        [Fact]
        public void WholeNumbersFollowTheCurrentCulture()
        {
            // Whole numbers alone show no separator, so the verdict follows the thread's culture.
            // The culture is restored in finally so later tests on this thread do not run under
            // de-DE.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                Assert.Equal(Result.DecimalSeparatorComma, FormatHelpers.CheckNumberFormat(new[] { "12", "7" }));
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                Assert.Equal(Result.DecimalSeparatorPeriod, FormatHelpers.CheckNumberFormat(new[] { "12", "7" }));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
