/*
 * Holds a language string and its score, both set once by the constructor.
 */
namespace telteZo.Modules.AIWizard
{
   public class DetectedLanguage
   {
      public string Language { get; private set; }
      public double Score { get; private set; }

      public DetectedLanguage(string language, double score)
      {
         Language = language;
         Score = score;
      }
   }

}
