/*
 * Builds Responses API request bodies and turns parsed JSON replies back into results for the
 * derived HTTP clients. AskAsync wraps the abstract AskCoreAsync. It lets cancellation pass
 * through unchanged and wraps any other failure. A derived client calls GetRequestBody to make the
 * body. It then passes a parsed full reply to ExtractResponsesResult, or each parsed streamed
 * event to TryAppendResponsesStreamTokens. Parsed JSON is read as IDictionary<string, object> and
 * IList<object>; values of any other shape are skipped and add nothing to the result.
 */
using talraNex.Authenticators;
using talraNex.Helpers;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace telteZo.Modules.AIWizard
{
    /// <summary>
    /// Base class for AI Wizard clients that use the Responses API endpoint (/openai/v1/responses).
    /// </summary>
    public abstract class AIAzureWizardResponsesClient : AIAzureWizardClient
    {
        /// <summary>
        /// Derived classes perform the HTTP exchange here; AskAsync is the only caller shown.
        /// </summary>
        protected abstract System.Threading.Tasks.Task<List<string>> AskCoreAsync(AIWizardRequest request, System.Threading.CancellationToken ct);

        protected readonly string restUrlSchema = "https://{0}.openai.azure.com/openai/v1/responses";

        protected AIAzureWizardResponsesClient(AIWizardSettings aiWizardSettings, bool logUsage = false, int timeOut = 10000)
            : base(aiWizardSettings, logUsage, timeOut)
        {
        }

        /// <summary>
        /// The parameter shadows the field of the same name; both derived constructors pass that
        /// field in.
        /// </summary>
        public override string BuildRestUrl(string restUrlSchema)
        {
            return string.Format(restUrlSchema, aiWizardSettings.ResourceName);
        }

        /// <inheritdoc/>
        public override async System.Threading.Tasks.Task<List<string>> AskAsync(AIWizardRequest request, System.Threading.CancellationToken ct = default)
        {
            try
            {
                return await AskCoreAsync(request, ct);
            }
            catch (OperationCanceledException)
            {
                // Propagate cancellation as-is
                throw;
            }
            catch (Exception e)
            {
                // Every other failure, including HttpRequestException from the derived clients,
                // leaves with this one message and the original exception as InnerException.
                throw new Exception("AI Wizard call failed!", e);
            }
        }

        /// <summary>
        /// Builds the request body for the Responses API.
        /// The <c>input</c> field is an array of message objects, each with <c>role</c> and <c>content</c>.
        /// </summary>
        protected object GetRequestBody(AIWizardRequest request, string userId, bool stream)
        {
            // Build input messages list
            IList<object> inputMessages = new List<object>();

            // Add user prompt as a user message
            if (!string.IsNullOrEmpty(request.UserPrompt))
            {
                // The prompt is added first with a "TASK" prefix, so it comes before the source
                // texts and the model can tell the two apart.
                inputMessages.Add(CreateInputMessage("user", "TASK", request.UserPrompt));
            }

            // Add source texts as additional user messages
            if (request.SourceTexts != null)
            {
                // Each non-empty source text becomes its own user message, in order, prefixed
                // "TEXT". If the prompt and all texts are empty, input is sent as an empty list.
                foreach (var sourceText in request.SourceTexts)
                {
                    if (!string.IsNullOrEmpty(sourceText))
                    {
                        inputMessages.Add(CreateInputMessage("user", "TEXT", sourceText));
                    }
                }
            }

            // Members are added conditionally, so options the settings do not support are left out
            // of the body rather than sent as null.
            dynamic requestData = new ExpandoObject();
            // The system prompt goes into "instructions", not into the input message list.
            requestData.instructions = aiWizardSettings.SystemPrompt;
            requestData.model = aiWizardSettings.ModelDeploymentName;
            requestData.input = inputMessages;
            requestData.user = userId;
            requestData.stream = stream;

            if (aiWizardSettings.SupportsReasoning)
            {
                // A non-empty request value wins over the settings default. For example,
                // ResoningEffort "" with a default of "medium" sends effort "medium".
                requestData.reasoning = new
                {
                    effort = string.IsNullOrEmpty(request.ResoningEffort) ? aiWizardSettings.ReasoningEffortDefault : request.ResoningEffort
                };
            }

            if (aiWizardSettings.SupportsVerbosity)
            {
                // Verbosity is chosen the same way as effort and sent nested under "text".
                requestData.text = new
                {
                    verbosity = string.IsNullOrEmpty(request.Verbosity) ? aiWizardSettings.VerbosityDefault : request.Verbosity
                };
            }

            if (aiWizardSettings.SupportsTemperature)
            {
                // The request's temperature is sent as given, with no settings default.
                requestData.temperature = request.Temperature;
            }

            return requestData;
        }

        private object CreateInputMessage(string role, string purpose, string text)
        {
            // An empty purpose leaves the text unchanged, while purpose "TASK" with text
            // "Summarise" gives "TASK: Summarise".
            return new
            {
                role = role,
                content = new object[]
                {
                    new { type = "input_text", text = string.IsNullOrEmpty(purpose) ? text : $"{purpose}: {text}" }
                }
            };
        }

        /// <summary>
        /// Extracts the result from a parsed Responses API response.
        /// The response format is:
        /// <code>
        /// {
        ///   "output_text": "...",   // plain text output (may be absent)
        ///   "output": [
        ///     { "type": "message", "content": [ { "type": "output_text", "text": "..." } ] }
        ///   ],
        ///   "usage": { "input_tokens": N, "output_tokens": N, "total_tokens": N }
        /// }
        /// </code>
        /// </summary>
        protected AIWizardResult ExtractResponsesResult(object parsed)
        {
            var result = new AIWizardResult();

            // Input that is not a dictionary returns a result with an empty Results list and no
            // token counts set.
            if (parsed is IDictionary<string, object> map)
            {
                var text = string.Empty;

                // Try the convenience field "output_text" first
                if (map.TryGetValue("output_text", out var outputText) && outputText != null)
                {
                    // A non-null output_text takes precedence, and the output array is then
                    // ignored even if it is populated.
                    text = outputText.ToString();
                }
                // Fall back on parsing the "output" array
                else if (map.TryGetValue("output", out var outputArray))
                {
                    if (outputArray is IList<object> outputList)
                    {
                        var parts = new List<string>();
                        // Text from every part of every item is joined with no separator. Items
                        // without a content list are skipped, and any part with a non-null "text"
                        // counts whatever its type.
                        foreach (var msg in outputList)
                        {
                            if (msg is IDictionary<string, object> msgMap &&
                                msgMap.TryGetValue("content", out var contentObj) &&
                                contentObj is IList<object> contentList)
                            {
                                foreach (var part in contentList)
                                {
                                    if (part is IDictionary<string, object> partMap &&
                                        partMap.TryGetValue("text", out var textObj) && textObj != null)
                                    {
                                        parts.Add(textObj.ToString());
                                    }
                                }
                            }
                        }
                        if (parts.Count > 0)
                        {
                            text = string.Join(string.Empty, parts);
                        }
                    }
                }

                // Results holds at most one entry; empty extracted text leaves it empty.
                if (!string.IsNullOrEmpty(text))
                {
                    result.Results.Add(text);
                }

                // Extract token usage
                IDictionary<string, object> usageMap = null;
                // Top-level usage is tried first, then response.usage, which is the form found in
                // the final streamed event that the streamed client passes in.
                if (map.TryGetValue("usage", out var usageObj) && usageObj is IDictionary<string, object> directUsage)
                {
                    usageMap = directUsage;
                }
                else if (map.TryGetValue("response", out var responseObj) &&
                         responseObj is IDictionary<string, object> responseMap &&
                         responseMap.TryGetValue("usage", out var nestedUsageObj) &&
                         nestedUsageObj is IDictionary<string, object> nestedUsage)
                {
                    usageMap = nestedUsage;
                }

                if (usageMap != null)
                {
                    // Responses-style names are tried before the older prompt/completion names; if
                    // neither is present, the count is 0.
                    result.PromptTokens = GetLongFromMap(usageMap, "input_tokens", "prompt_tokens");
                    result.CompletionTokens = GetLongFromMap(usageMap, "output_tokens", "completion_tokens");
                    result.TotalTokens = GetLongFromMap(usageMap, "total_tokens");
                }
            }

            return result;
        }

        /// <summary>
        /// Attempts to extract a token delta from a streaming Responses API SSE event and appends it to
        /// <paramref name="completeResponse"/>.
        /// Streaming events have one of these forms:
        /// <code>
        /// { "type": "response.output_text.delta", "delta": "..." }  // incremental token
        /// { "type": "response.completed", "response": { "usage": {...} } }
        /// </code>
        /// Returns true when a token was found and appended.
        /// </summary>
        protected bool TryAppendResponsesStreamTokens(object parsed, StringBuilder completeResponse)
        {
            // Non-dictionary events append nothing and report false.
            if (!(parsed is IDictionary<string, object> map))
                return false;

            bool appended = false;

            // Handle incremental output_text delta events
            if (map.TryGetValue("delta", out var deltaObj) && deltaObj != null)
            {
                // When a "delta" key is present, output_text is not examined at all.
                var delta = deltaObj.ToString();
                if (!string.IsNullOrEmpty(delta))
                {
                    // Listeners receive each non-empty fragment before it is appended to the
                    // builder.
                    RaiseTokenReceived(delta);
                    completeResponse.Append(delta);
                    appended = true;
                }
            }
            // Some streams put the full text in output_text
            else if (map.TryGetValue("output_text", out var outputText) && outputText != null)
            {
                var text = outputText.ToString();
                if (!string.IsNullOrEmpty(text))
                {
                    RaiseTokenReceived(text);
                    completeResponse.Append(text);
                    appended = true;
                }
            }

            // Events carrying neither key, such as response.completed, return false.
            return appended;
        }

        private long GetLongFromMap(IDictionary<string, object> map, params string[] keys)
        {
            // Keys are tried in order, and the first non-null value readable as a long wins. A
            // value that fails long.TryParse falls through to the next key. For example, if
            // input_tokens is absent and prompt_tokens is 12, the result is 12; with neither key
            // present it is 0.
            foreach (var key in keys)
            {
                if (map.TryGetValue(key, out var value) && value != null)
                {
                    if (value is long l) return l;
                    if (value is int i) return i;
                    if (long.TryParse(value.ToString(), out long parsed)) return parsed;
                }
            }
            return 0;
        }
    }
}
