/*
 * Validation rule that raises an error when a merge's model and pipeline reference cannot be
 * resolved. Validate asks the resolver whether the reference yields a value. Unlike the
 * columns-exist rule, this rule never returns null, so it always gives a definite result.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Merge
{
    public class MergePipelineExistsValidationRule : IValidationRule
    {
        private readonly IModelPipelineReferenceState _mergePipelineReference;
        private readonly IModelPipelineReferenceResolver _referenceResolver;

        public MergePipelineExistsValidationRule(
            IValidationContext validationContext,
            IModelPipelineReferenceState mergePipelineReference,
            IModelPipelineReferenceResolver referenceResolver)
        {
            _mergePipelineReference = mergePipelineReference;
            _referenceResolver = referenceResolver;
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }
        public Enum Code => ValidationCode.MergePipelineDoesNotExist;
        public Severity Severity => Severity.Error;

        /// <summary>
        /// The message names the pipeline first and then its model.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(new[]
            {
                _mergePipelineReference.PipelineReference.Name,
                _mergePipelineReference.ModelReference.Name
            });

        public bool? Validate()
        {
            // Any is true when the resolver's optional result holds a value.
            return _referenceResolver.ResolveReference(_mergePipelineReference).Any();
        }
    }
}
