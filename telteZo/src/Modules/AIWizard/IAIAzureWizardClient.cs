/*
 * Contract for a client that sends an AI wizard request asynchronously and gets back a list of
 * strings. It also builds REST URLs from a schema and raises token-received and retry events.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace telteZo.Modules.AIWizard
{
    public interface IAIAzureWizardClient
    {
        Task<List<string>> AskAsync(AIWizardRequest aiWizardRequest, CancellationToken ct = default(CancellationToken));

        AIWizardSettings WizardSettings { get; }

        string ListBoxEntry { get; }

        string BuildRestUrl(string restUrlSchema);

        event Action<string> OnTokenReceived;

        event Action<int, int> OnIncrementalRetry;
    }
}
