/*
 * Reads a wizard's model and request options from the attributes of one XML element and exposes
 * them as read-only properties, along with a system prompt supplied by the caller. Temperature,
 * reasoning effort and verbosity each have a Supports flag derived from the parsed values, so
 * callers can tell which options apply. Reasoning effort and verbosity come from comma-separated
 * lists in which a star marks the default entry, and ParseValues splits both of them.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using telteZo.Helpers;

namespace telteZo.Modules.AIWizard
{
    public class AIWizardSettings
    {
        public string SystemPrompt { get; private set; }
        public string ResourceName { get; private set; }
        public string ModelDeploymentName { get; private set; }
        public DateTime? ApiVersionDate { get; private set; }

        public string Api { get; private set; } = "responses";
        public string ApiVersion { get; private set; } = "2024-10-21";
        
        public float TemperatureDefault { get; private set; }
        /// <summary>
        /// A temperatureDefault of zero, including the 0.0f fallback passed to ParseFloat, marks
        /// temperature as unsupported.
        /// </summary>
        public bool SupportsTemperature => TemperatureDefault != 0;

        public List<string> ReasoningEffortValues { get; private set; }
        public string ReasoningEffortDefault { get; private set; }
        public bool SupportsReasoning => ReasoningEffortValues != null && ReasoningEffortValues.Count > 0;
        
        public string VerbosityDefault { get; private set; }
        public List<string> VerbosityValues { get; private set; }
        public bool SupportsVerbosity => VerbosityValues != null && VerbosityValues.Count > 0;

        public string Client { get; private set; }
        public bool Streaming { get; private set; }

        public AIWizardSettings(string systemPrompt, XmlElement xWizardSettings)
        {
            SystemPrompt = systemPrompt;

            ResourceName = xWizardSettings.GetAttribute("resourceName");
            ModelDeploymentName = xWizardSettings.GetAttribute("modelDeploymentName");
            string api = xWizardSettings.GetAttribute("api");
            // An empty or missing api attribute keeps the "responses" initializer value.
            Api = string.IsNullOrEmpty(api) ? Api : api;
            ApiVersion = xWizardSettings.GetAttribute("apiVersion");
            ApiVersionDate = Helpers.ExtractDate(ApiVersion);

            TemperatureDefault = FileHelpers.ParseFloat(xWizardSettings.GetAttribute("temperatureDefault"), 0.0f);

            (List<string> ReasoningEffortValues, string ReasoningEffortDefault) = ParseValues(xWizardSettings.GetAttribute("reasoningEffortValues"));
            // The deconstructed locals have the same names as the properties, so this. is needed
            // to assign the properties instead of assigning the locals to themselves.
            this.ReasoningEffortValues = ReasoningEffortValues;
            this.ReasoningEffortDefault = ReasoningEffortDefault;

            (List<string> verbosityValues, string verbosityDefault) = ParseValues(xWizardSettings.GetAttribute("verbosityValues"));
            VerbosityValues = verbosityValues;
            VerbosityDefault = verbosityDefault;

            Client = xWizardSettings.GetAttribute("client");
            Streaming = FileHelpers.ParseBool(xWizardSettings.GetAttribute("streaming"), false);
        }

        /// <summary>
        /// Splits rawValues on commas, trims each entry and removes every star. The first starred
        /// entry becomes the selection; if no entry is starred, the first entry is selected. For
        /// example, "low, medium*, high" gives [low, medium, high] with medium selected, and "a, b"
        /// selects a. Blank input gives an empty list and an empty string, which makes the matching
        /// Supports property false.
        /// </summary>
        private (List<string> values, string selected) ParseValues(string rawValues)
        {
            string selected = string.Empty;
            List<string> values = new List<string>();

            if (string.IsNullOrWhiteSpace(rawValues))
            {
                return (values, selected);
            }

            foreach (string part in rawValues.Split(','))
            {
                string value = part.Trim();
                if (!string.IsNullOrEmpty(value))
                {
                    bool isSelected = value.Contains("*");
                    value = value.Replace("*", string.Empty).Trim();

                    // An entry made only of stars is dropped completely.
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Once a selection exists, later stars are ignored.
                        if (isSelected && string.IsNullOrEmpty(selected))
                        {
                            selected = value;
                        }
                        values.Add(value);
                    }
                }
            }

            if (string.IsNullOrEmpty(selected) && values.Count > 0)
            {
                selected = values[0];
            }

            return (values, selected);
        }
    }
}
