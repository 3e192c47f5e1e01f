using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{

    /// <summary>
    /// Static definition for PII detection REST call and resulting data.
    /// </summary>
    public static class PIIDetectionRestSchema
    {

        /// <summary>
        /// URI extension for the analyze text action. This must be appended to the end of the base
        /// URI specified by the REST data source.
        /// </summary>
        public const string AnalyzeTextAction = "language/:analyze-text";

        /// <summary>
        /// Batch size for PII detection
        /// </summary>
        public const int BatchSize = 5;

        /// <summary>
        /// Get the mapped inputs for a PII detection configuration.
        /// </summary>
        public static IReadOnlyList<RestInputMapping> GetMappedInputs(PIIDetectionConfiguration configuration)
            => new[] { new RestInputMapping(TextInputColumn, configuration.TextInputColumn) };

        /// <summary>
        /// Get the mapped outputs for a PII detection configuration.
        /// </summary>
        public static IReadOnlyList<RestOutputMapping> GetMappedOutputs(PIIDetectionConfiguration configuration) 
            => new[] {
                new RestOutputMapping(HasPIIOutput, configuration.HasPIIOutputColumn),
                new RestOutputMapping(RedactedOutput, configuration.RedactedOutputColumn)
            };

        /// <summary>
        /// Text input column.
        /// </summary>
        public static readonly RestResultInput TextInputColumn = new RestResultInput("text", StringDataType.Max);

        /// <summary>
        /// Has PII output column.
        /// </summary>
        public static readonly RestResultOutput HasPIIOutput = new RestResultOutput("has_pii", new BooleanDataType());

        /// <summary>
        /// Redacted output column.
        /// </summary>
        public static readonly RestResultOutput RedactedOutput = new RestResultOutput("redacted", StringDataType.Max);

        /// <summary>
        /// Batches locator
        /// </summary>
        public const string BatchesLocator = "$.results.documents[*]";

        /// <summary>
        /// Id locator
        /// </summary>
        public const string IdLocator = "$.id";

        /// <summary>
        /// Entities element path
        /// </summary>
        public const string EntitiesPath = "$.entities";

        /// <summary>
        /// Redacted text path
        /// </summary>
        public const string RedactedTextPath = "$.redactedText";

        /// <summary>
        /// Static inputs.
        /// </summary>
        public static readonly IReadOnlyList<RestResultInput> Inputs = new[] { TextInputColumn };

        /// <summary>
        /// Static outputs.
        /// </summary>
        public static readonly IReadOnlyList<RestResultOutput> Outputs = new[] { HasPIIOutput, RedactedOutput };

    }

}
