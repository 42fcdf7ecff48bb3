/*
 * Holds one user-defined source-to-target text pair with its language codes, a whole-word flag and
 * a traffic-light state, and can copy itself.
 */
namespace telteZo.Modules.AIWizard
{
    public class PredefinedTranslation
    {
        public enum TrafficLightState
        {
            Off,
            Red,
            Amber,
            Green
        }

        public string SourceText { get; set; }

        public string SourceLanguageCode { get; set; }

        public string TargetText { get; set; }

        public string TargetLanguageCode { get; set; }

        public bool IsWholeWord { get; set; }

        public TrafficLightState State { get; set; }

        /// <summary>
        /// Leaves the strings null, IsWholeWord false and State at Off.
        /// </summary>
        public PredefinedTranslation() { }

        /// <summary>
        /// State defaults to Off when the argument is omitted.
        /// </summary>
        public PredefinedTranslation(
            string sourceText,
            string sourceLanguageCode,
            string targetText,
            string targetLanguageCode,
            bool isWholeWord,
            TrafficLightState state = TrafficLightState.Off)
        {
            SourceText = sourceText;
            SourceLanguageCode = sourceLanguageCode;
            TargetText = targetText;
            TargetLanguageCode = targetLanguageCode;
            IsWholeWord = isWholeWord;
            State = state;
        }

        /// <summary>
        /// Copies all six values into a new instance; strings are immutable, so editing the copy
        /// leaves the original unchanged.
        /// </summary>
        public PredefinedTranslation Clone()
        {
            return new PredefinedTranslation(
                SourceText,
                SourceLanguageCode,
                TargetText,
                TargetLanguageCode,
                IsWholeWord,
                State);
        }
    }
}
