using System.Collections.Generic;

namespace telteZo.Modules.AIWizard
{
    /// <summary>
    /// One call to the writing assistant: the user's prompt, the texts it works on and the model
    /// parameters chosen in the wizard.
    /// </summary>
    public class AIWizardRequest
    {
        public string UserPrompt { get; private set; }

        public List<string> SourceTexts { get; private set; }

        public float Temperature { get; private set; }

        public int NumberOfRequests { get; private set; }

        public string ResoningEffort { get; private set; }

        public string Verbosity { get; private set; }

        public AIWizardRequest(string userPrompt, List<string> sourceTexts, float temperature, int numberOfRequests, string resoningEffort, string verbosity)
        {
            UserPrompt = userPrompt;
            SourceTexts = sourceTexts;
            Temperature = temperature;
            NumberOfRequests = numberOfRequests;
            ResoningEffort = resoningEffort;
            Verbosity = verbosity;
        }
    }
}
