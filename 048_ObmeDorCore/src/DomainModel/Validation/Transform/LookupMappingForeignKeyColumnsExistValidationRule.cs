/*
 * Checks each step of a lookup's chain of relationships and confirms that every local column the
 * relationship maps from exists in the schema reached at that step, starting from the host
 * pipeline's schema. Validate walks the lookup path in order. After each step it moves the current
 * schema to that relationship's primary-key pipeline, or back to the host schema when that
 * pipeline is the relationship provider. It stops at the first step with missing columns. On
 * failure it stores the missing names and the pipeline name in fields that MessageArguments reads,
 * so Validate must run before the message is built.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{

    /// <summary>
    /// Validation rule to check that all local mapped columns in a lookup are present in the
    /// pipeline data.
    /// Lookup Mappings Columns Exist
    /// </summary>
    internal class LookupMappingForeignKeyColumnsExistValidationRule : IValidationRule
    {
        private readonly IHydratedLookupSettings _settings;
        private readonly IPipelineTableSchema _hostSchema;
        /// <summary>
        /// These are set only by a failing Validate and never reset, so until then MessageArguments
        /// supplies empty strings.
        /// </summary>
        private string _missingColumns = string.Empty;
        private string _missingInPipeline = string.Empty;

        /// <summary>
        /// Initialises a new instance of the <see cref="LookupMappingForeignKeyColumnsExistValidationRule" /> class.
        /// </summary>
        /// <param name="validationContext">Validation Context</param>
        /// <param name="settings">Transformation Settings</param>
        /// <param name="hostSchema">Host Pipeline Schema</param>
        public LookupMappingForeignKeyColumnsExistValidationRule(
            IValidationContext validationContext, IHydratedLookupSettings settings, IPipelineTableSchema hostSchema)
        {
            _settings = settings;
            _hostSchema = hostSchema;
            ValidationContext = validationContext;
        }

        /// <inheritdoc/>
        public Enum Code
        {
            get { return ValidationCode.LookupMissingMappingColumn; }
        }

        /// <inheritdoc/>
        public IValidationContext ValidationContext { get; }

        /// <inheritdoc/>
        public Severity Severity
        {
            get { return Severity.Error; }
        }

        /// <inheritdoc/>
        public IStringFormatArguments MessageArguments
        {
            get
            {
                // The arguments are ordered as step name, then the pipeline where columns were
                // missing, then the comma-separated missing column names.
                return new StringFormatArguments(_settings.Name.Display)
                    .Add(_missingInPipeline)
                    .Add(_missingColumns);
            }
        }

        /// <inheritdoc/>
        public bool? Validate()
        {
            var lookupPath = _settings.LookupPath.FirstOrDefault();
            // An empty lookup path leaves nothing to check, so the result is indeterminate rather
            // than a pass or a failure.
            if (lookupPath == null)
            {
                return null;
            }

            // The first part's relationship provider supplies the pipeline name reported for the
            // starting schema, which is the host schema.
            var relationshipProvider = lookupPath.RelationshipReference.RelationshipProviderReference;
            IPipelineTableSchema currentSchema = _hostSchema;
            var currentColumnsPipelineName = relationshipProvider.Name;
            foreach (var part in _settings.LookupPath)
            {
                var relationship = part.RelationshipReference.Resolve();
                // If any relationship cannot be resolved or lacks a valid primary key, the whole
                // result is indeterminate.
                if (relationship == null || relationship.PrimaryKeyReference == null || !relationship.PrimaryKeyReference.IsValid)
                {
                    return null;
                }

                // Local columns are resolved against the schema reached so far, and those
                // resolving to null count as missing. For example, with local columns A and B and
                // only A in the current schema, the list holds just B.
                var missingRelationshipColumns = relationship.LocalColumns().Where(m => m.Resolve(currentSchema) == null)
                    .Select(m => m.Name).ToList();


                if (missingRelationshipColumns.Any())
                {
                    // This records what failed for the message and stops at the first broken step,
                    // so later parts are never checked.
                    _missingColumns = missingRelationshipColumns.Join(", ");
                    _missingInPipeline = currentColumnsPipelineName;
                    return false;
                }

                var referencedPipeline = relationship.PrimaryKeyReference.Resolve();
                currentColumnsPipelineName = referencedPipeline.Name.Display.DefaultCultureValue;
                // The next part is checked against the referenced pipeline's schema, unless that
                // pipeline is the relationship provider itself, in which case the host schema is
                // used again.
                currentSchema = relationshipProvider.IdEquals(relationship.PrimaryKeyReference)
                    ? _hostSchema
                    : referencedPipeline.Schema;
            }

            // Reaching here means every part's local columns were found.
            return true;
        }
    }
}
