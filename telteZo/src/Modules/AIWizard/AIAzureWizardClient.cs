/*
 * Provides the request, retry, stream-parsing and logging steps that concrete streaming clients
 * share, and leaves AskAsync and BuildRestUrl to them. A request is posted to restUrl with a
 * bearer token and handed back once the headers arrive, so the body can be read as server-sent
 * events. Each data line is cut down to its JSON payload and parsed. Status 429, 502 and 503 count
 * as retryable, with the wait taken from Retry-After or from a fallback. Settings, the usage flag
 * and the timeout are fixed at construction, while restUrl starts empty and must be filled in
 * before sending.
 */
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace telteZo.Modules.AIWizard
{
   public abstract class AIAzureWizardClient : IAIAzureWizardClient
   {
      protected readonly AIWizardSettings aiWizardSettings;
      protected readonly bool logUsage;
      protected readonly int timeOut;

      public abstract Task<List<string>> AskAsync(AIWizardRequest aiWizardRequest, CancellationToken ct = default);
      public abstract string BuildRestUrl(string restUrlSchema);

      public AIWizardSettings WizardSettings => aiWizardSettings;
      public string ListBoxEntry => aiWizardSettings.ModelDeploymentName;

      /// <summary>
      /// One semicolon-separated line per request is appended to MeterChatCompletionsUsage.log in
      /// the user folder, and File.AppendAllText creates the file if it is absent.
      /// </summary>
      protected readonly string meterWizardUsageLogFileName = Path.Combine(telteZo.Core.Paths.User, "MeterChatCompletionsUsage.log");
      protected string restUrl = string.Empty;

      protected AIAzureWizardClient(AIWizardSettings aiWizardSettings, bool logUsage = false, int timeOut = 10000)
      {
         this.aiWizardSettings = aiWizardSettings;
         this.logUsage = logUsage;
         this.timeOut = timeOut;
      }

      public event Action<string>? OnTokenReceived;
      public event Action<int, int>? OnIncrementalRetry;

      /// <summary>
      /// The null-conditional invoke means raising with no subscribers does nothing, and handlers
      /// run synchronously on the caller's thread.
      /// </summary>
      protected void RaiseTokenReceived(string token)
      {
         OnTokenReceived?.Invoke(token);
      }

      protected void RaiseIncrementalRetry(int attempt, int retryAfter)
      {
         OnIncrementalRetry?.Invoke(attempt, retryAfter);
      }

      /// <summary>
      /// Writes nothing unless logUsage was set, and a null result logs zero tokens. The three
      /// times are split at startResultReading: for a start at 0 s, reading at 1.2 s and an end at
      /// 3.5 s, the line holds 1.200, 2.300 and 3.500, written with a decimal point in any culture.
      /// The leading timestamp is local time.
      /// </summary>
      protected void LogUsageIfRequired(string accessMode, AIWizardResult? result, DateTime startProcessing, DateTime startResultReading, DateTime endProcessing)
      {
         if (!logUsage)
         {
            return;
         }

         long promptTokens = result?.PromptTokens ?? 0;
         long completionTokens = result?.CompletionTokens ?? 0;
         long totalTokens = result?.TotalTokens ?? 0;
         TimeSpan preprocessingTime = startResultReading - startProcessing;
         TimeSpan outputTime = endProcessing - startResultReading;
         TimeSpan totalTime = endProcessing - startProcessing;

         string preProcessingStreamSeconds = preprocessingTime.TotalSeconds.ToString("F3", CultureInfo.InvariantCulture);
         string outputStreamSeconds = outputTime.TotalSeconds.ToString("F3", CultureInfo.InvariantCulture);
         string totalSeconds = totalTime.TotalSeconds.ToString("F3", CultureInfo.InvariantCulture);

         File.AppendAllText(
             meterWizardUsageLogFileName,
             string.Join(";",
                 DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                 accessMode,
                 aiWizardSettings.ModelDeploymentName,
                 preProcessingStreamSeconds,
                 outputStreamSeconds,
                 totalSeconds,
                 promptTokens,
                 completionTokens,
                 totalTokens) + Environment.NewLine);
      }

      /// <summary>
      /// ResponseHeadersRead returns as soon as the headers arrive, so the caller can stream the
      /// body and owns the response. The request uses restUrl as it stands.
      /// </summary>
      protected async Task<HttpResponseMessage> SendStreamingRequestAsync(HttpClient httpClient, string bearerToken, string requestBodyStr, CancellationToken cancellationToken)
      {
         HttpRequestMessage httpRequestMessage = new(HttpMethod.Post, restUrl);
         httpRequestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", bearerToken);
         httpRequestMessage.Content = new StringContent(requestBodyStr, Encoding.UTF8, "application/json");

         return await httpClient.SendAsync(httpRequestMessage, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
      }

      /// <summary>
      /// A Retry-After delta wins, then a Retry-After date that is still in the future, and
      /// otherwise fallbackSeconds is used. For example, "Retry-After: 5" gives 5 s, and a date
      /// already past gives the fallback.
      /// </summary>
      protected TimeSpan GetRetryDelay(HttpResponseMessage response, int fallbackSeconds)
      {
         if (response.Headers.RetryAfter is not null)
         {
            if (response.Headers.RetryAfter.Delta is not null)
            {
               return response.Headers.RetryAfter.Delta.Value;
            }

            if (response.Headers.RetryAfter.Date is not null)
            {
               TimeSpan fromHeader = response.Headers.RetryAfter.Date.Value - DateTimeOffset.UtcNow;
               if (fromHeader.TotalMilliseconds > 0)
               {
                  return fromHeader;
               }
            }
         }

         return TimeSpan.FromSeconds(fallbackSeconds);
      }

      protected bool IsRetryableStatus(HttpStatusCode statusCode)
      {
         // 429 is compared as an int, and 503 and 502 are also treated as retryable.
         return (int)statusCode == 429 || statusCode == HttpStatusCode.ServiceUnavailable || statusCode == HttpStatusCode.BadGateway;
      }

      /// <summary>
      /// Only lines that begin exactly with "data:" are accepted. "data: {\"x\":1}" yields {"x":1},
      /// while "data:" followed only by spaces returns false.
      /// </summary>
      protected bool TryExtractSseJsonLine(string line, out string jsonLine)
      {
         jsonLine = string.Empty;
         if (string.IsNullOrWhiteSpace(line) || !line.StartsWith("data:"))
         {
            return false;
         }

         jsonLine = line.Substring("data:".Length).Trim();
         return !string.IsNullOrEmpty(jsonLine);
      }

      /// <summary>
      /// Any parse exception is swallowed and reported as false, and so is a null result, which
      /// lets a caller skip a bad line.
      /// </summary>
      protected bool TryDeserializeJson(string jsonLine, out object? parsed)
      {
         parsed = null;
         try
         {
            parsed = SimpleJson.SimpleJson.DeserializeObject(jsonLine);
            return parsed is not null;
         }
         catch
         {
            return false;
         }
      }
   }
}
