using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// Base validation rule for union mapping data type.
    /// </summary>
    internal abstract class UnionMappingValidationRule : IValidationRule
    {
        private readonly IHydratedUnionSettings _settings;
        /// <summary>
        /// Pipeline associated with union mapping
        /// </summary>
        protected readonly IUnionMapping Mapping;
        /// <summary>
        /// Union Pipeline
        /// </summary>
        protected IPipeline UnionPipeline;

        /// <summary>
        /// Initialises a new instance of the <see cref="UnionMappingValidationRule" /> class.
        /// </summary>
        /// <param name="validationContext">Validation Context</param>
        /// <param name="settings">Step Settings</param>
        /// <param name="mapping">Union Mapping</param>
        protected UnionMappingValidationRule(IValidationContext validationContext, IHydratedUnionSettings settings, IUnionMapping mapping)
        {
            _settings = settings;
            Mapping = mapping;

            ValidationContext = validationContext;
        }

        /// <inheritdoc/>
        public abstract System.Enum Code
        {
            get;
        }

        /// <inheritdoc/>
        public IValidationContext ValidationContext { get; }

        /// <inheritdoc/>
        public abstract Severity Severity
        {
            get;
        }

        /// <inheritdoc/>
        public abstract IStringFormatArguments MessageArguments
        {
            get;
        }

        /// <inheritdoc/>
        public bool? Validate()
        {
            // A union pipeline reference that is absent or invalid gives null, and derived checks
            // never run.
            if (_settings.UnionPipelineReference == null || !_settings.UnionPipelineReference.IsValid)
            {
                return null;
            }

            // The union pipeline must be assigned here, before the intact check, because
            // UnionPipelineSchema reads it.
            UnionPipeline = _settings.UnionPipelineReference.Resolve();

            // A mapping whose columns no longer resolve gives null, so derived rules can take the
            // columns as non-null.
            if (!IsMappingIntact())
            {
                return null;
            }

            return ValidateMapping();
        }

        private bool IsMappingIntact()
        {
            // The three overloads cover the both-side, host-side-only and union-side-only mapping
            // forms, and each checks only the sides its mapping has.
            return Mapping.Match(
                IsMappingIntact,
                IsMappingIntact,
                IsMappingIntact);
        }

        private bool IsMappingIntact(IBothSideUnionMapping unionMapping)
        {
            return unionMapping.GetInputColumn(StepInputSchema) != null &&
                   unionMapping.GetUnionColumn(UnionPipelineSchema) != null;
        }

        private bool IsMappingIntact(IHostSideOnlyUnionMapping unionMapping)
        {
            return unionMapping.GetInputColumn(StepInputSchema) != null;
        }

        private bool IsMappingIntact(IUnionSideOnlyUnionMapping unionMapping)
        {
            return unionMapping.GetUnionColumn(UnionPipelineSchema) != null;
        }

        /// <summary>
        /// Gets the schema for the union pipeline.
        /// </summary>
        protected IPipelineTableSchema UnionPipelineSchema
        {
            get { return UnionPipeline.Schema; }
        }

        /// <summary>
        /// Gets the schema for the union step input.
        /// </summary>
        protected IPipelineTableSchema StepInputSchema
        {
            get { return ValidationContext.Step.InputSchema; }
        }

        /// <summary>
        /// Validate the mapping
        /// </summary>
        /// <returns>The result of the validation of the mapping passed in</returns>
        protected abstract bool? ValidateMapping();
    }
}
