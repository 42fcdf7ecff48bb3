/*
 * Shared base for clients that call an Azure OpenAI chat-completions deployment. It builds the
 * endpoint from settings and assembles the JSON request body. It reads either a whole response or
 * streamed chunks. Subclasses supply AskCoreAsync, and AskAsync wraps it. A subclass builds the
 * body with GetRequestBody and sends it. It then passes the parsed reply to ExtractChatResult, or
 * passes each streamed chunk to TryAppendChatStreamTokens. Both readers expect parsed JSON as
 * nested string-keyed dictionaries and object lists, and they skip anything shaped otherwise.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;

namespace telteZo.Modules.AIWizard
{
    public abstract class AIAzureWizardChatClient : AIAzureWizardClient
    {
        /// <summary>
        /// The placeholders are filled in order by BuildRestUrl: {0} resource name, {1} model
        /// deployment name, {2} API version.
        /// </summary>
        protected readonly string restUrlSchema = "https://{0}.openai.azure.com/openai/deployments/{1}/chat/completions?api-version={2}";

        protected AIAzureWizardChatClient(AIWizardSettings aiWizardSettings, bool logUsage = false, int timeOut=10_000)
            : base(aiWizardSettings, logUsage, timeOut)
        {
        }

        /// <summary>
        /// Takes the schema as a parameter rather than reading the field, so a caller can pass a
        /// different template with the same three placeholders.
        /// </summary>
        public override string BuildRestUrl(string restUrlSchema)
        {
            return string.Format(restUrlSchema,
                aiWizardSettings.ResourceName,
                aiWizardSettings.ModelDeploymentName,
                aiWizardSettings.ApiVersion);
        }

        /// <summary>
        /// Cancellation is rethrown unchanged so callers can still tell it apart, while every other
        /// failure is wrapped in a generic exception that keeps the cause as InnerException.
        /// </summary>
        public override async Task<List<string>> AskAsync(
            AIWizardRequest aiWizardRequest,
            CancellationToken ct = default)
        {
            try
            {
                return await AskCoreAsync(aiWizardRequest, ct);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("AI Wizard call failed!", ex);
            }
        }

        protected abstract Task<List<string>> AskCoreAsync(AIWizardRequest aiWizardRequest, CancellationToken ct);

        /// <summary>
        /// Messages are ordered as the system prompt, then the optional user prompt, then one user
        /// message per source text. For example, a prompt and two source texts give four messages.
        /// </summary>
        protected object GetRequestBody(AIWizardRequest aiWizardRequest, string userId)
        {
            IList<object> messages = new List<object>();
            messages.Add(new {role = "system", content = aiWizardSettings.SystemPrompt});

            if (!string.IsNullOrEmpty(aiWizardRequest.UserPrompt))
            {
                messages.Add(new { role = "user", content = aiWizardRequest.UserPrompt });
            }

            foreach (var sourceText in aiWizardRequest.SourceTexts)
            {
                messages.Add(new { role = "user", content = sourceText });
            }

            // An ExpandoObject lets stream_options and temperature be left out of the serialized
            // JSON entirely when not set, instead of being sent as null.
            dynamic requestBody = new ExpandoObject();
            requestBody.messages = messages;
            // n asks the service for that many alternative choices. ExtractChatResult later
            // collects one string per returned choice.
            requestBody.n = aiWizardRequest.NumberOfRequests;
            requestBody.user = userId;
            requestBody.stream = aiWizardSettings.Streaming;

            // By requesting usage in stream mode, the service will return token usage information.
            // https://learn.microsoft.com/en-us/azure/ai-foundry/openai/how-to/chatgpt?tabs=rest-api#receiving-chat-completions-as-a-stream
            if (aiWizardSettings.Streaming && logUsage)
            {
                requestBody.stream_options = new { include_usage = true };
            }

            if (aiWizardSettings.SupportsTemperature)
            {
                requestBody.temperature = aiWizardRequest.Temperature;
            }

            return requestBody;
        }

        /// <summary>
        /// If any step throws, the exception is swallowed and the result holds whatever was
        /// collected before it. A missing or oddly shaped choices or usage section simply leaves
        /// that part empty or zero.
        /// </summary>
        protected AIWizardResult ExtractChatResult(dynamic parsed)
        {
            AIWizardResult result = new AIWizardResult();

            try
            {
                if (parsed is IDictionary<string, object> parsedMap)
                {
                    // choices
                    if (parsedMap.TryGetValue("choices", out var choicesObj) &&
                        choicesObj is IList<object> choices)
                    {
                        foreach (var item in choices)
                        {
                            // Choices that are not objects, or that lack message.content, or whose
                            // content is null, add nothing, so Results can hold fewer entries than
                            // n.
                            if (!(item is IDictionary<string, object> choiceMap))
                                continue;

                            if (choiceMap.TryGetValue("message", out var messageObj) &&
                                messageObj is IDictionary<string, object> messageMap &&
                                messageMap.TryGetValue("content", out var contentObj) &&
                                contentObj != null)
                            {
                                result.Results.Add(contentObj.ToString());
                            }
                        }
                    }

                    // usage
                    if (parsedMap.TryGetValue("usage", out var usageObj) &&
                        usageObj is IDictionary<string, object> usageMap)
                    {
                        result.PromptTokens = GetLong(usageMap, "prompt_tokens");
                        result.CompletionTokens = GetLong(usageMap, "completion_tokens");
                        result.TotalTokens = GetLong(usageMap, "total_tokens");
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Values go through ToString before parsing, so an int, long or numeric string all work.
        /// An int 42 becomes "42" and then 42. A missing key, a null value or a non-numeric value
        /// gives 0.
        /// </summary>
        private long GetLong(IDictionary<string, object> map, string key)
        {
            if (map.TryGetValue(key, out var value) &&
                value != null &&
                long.TryParse(value.ToString(), out long parsed))
            {
                return parsed;
            }

            return 0;
        }

        /// <summary>
        /// Handles one parsed stream chunk. It returns true only when at least one non-empty
        /// delta.content was found. A chunk with no choices, an empty choices list or only empty
        /// deltas returns false.
        /// </summary>
        protected bool TryAppendChatStreamTokens(dynamic parsed, StringBuilder completeResponse)
        {
            if (!(parsed is IDictionary<string, object> map))
                return false;

            if (!map.TryGetValue("choices", out var choicesObj) ||
                !(choicesObj is IList<object> choices))
            {
                return false;
            }

            bool anyTokenReceived = false;

            foreach (var item in choices)
            {
                if (!(item is IDictionary<string, object> choice))
                    continue;

                if (!choice.TryGetValue("delta", out var deltaObj) ||
                    !(deltaObj is IDictionary<string, object> delta))
                {
                    continue;
                }

                if (delta.TryGetValue("content", out var contentObj) && contentObj != null)
                {
                    string token = contentObj.ToString();

                    if (!string.IsNullOrEmpty(token))
                    {
                        // Subscribers are notified before the token is appended, so the builder
                        // ends with the full text in arrival order.
                        RaiseTokenReceived(token);
                        completeResponse.Append(token);
                        anyTokenReceived = true;
                    }
                }
            }

            return anyTokenReceived;
        }
    }
}
