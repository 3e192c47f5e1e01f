/*
 * Checks that the sanitized cube dimension name generated for a relationship does not match,
 * ignoring case, the sanitized dimension name of any pipeline in the model other than the
 * relationship's own primary key. The check only applies when the pipeline being validated has
 * measure groups enabled and the relationship's primary key resolves with dimensions enabled.
 * Otherwise Validate returns null.
 */
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class RelationshipPipelineNameCollisionValidationRule : IValidationRule
    {
        private readonly ICubeRelationship _relationship;
        private readonly ICubeIdentifiersGenerator _cubeIdentifiersGenerator;
        private readonly ICubeModelIdentifiersGenerator _cubeModelIdentifiersGenerator;

        public RelationshipPipelineNameCollisionValidationRule(
            IValidationContext validationContext,
            ICubeRelationship relationship,
            ICubeIdentifiersGenerator cubeIdentifiersGenerator,
            ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator)
        {
            _relationship = relationship;
            _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
            _cubeModelIdentifiersGenerator = cubeModelIdentifiersGenerator;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipPipelineNameCollision;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_relationship.Name.DefaultCultureValue);

        public bool? Validate()
        {
            if (!ShouldGenerateCubeDimension())
            {
                return null;
            }

            var relationshipName = GetRelationshipName(_relationship);
            return !HasNameClash(relationshipName);
        }

        private string GetRelationshipName(ICubeRelationship relationship)
        {
            // Relationship and pipeline names go through the same generate-then-sanitize steps, so
            // both sides of the comparison are in sanitized form.
            var cubeDimensionName = _cubeModelIdentifiersGenerator.GenerateCubeDimensionName(relationship);
            return _cubeIdentifiersGenerator.SanitizeCubeDimensionName(cubeDimensionName);
        }

        private bool HasNameClash(string relationshipName)
        {
            // The primary key pipeline is left out, so a relationship may share its dimension name
            // with the pipeline it points at. Every other pipeline in the model is compared, not
            // only those with dimensions enabled.
            var primaryKey = _relationship.ResolvePrimaryKey();
            return ValidationContext.Model.AllPipelines
                .Where(pipeline => !pipeline.Equals(primaryKey))
                .Select(GetPipelineName)
                .Any(name => relationshipName.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        private string GetPipelineName(IPipeline pipeline)
        {
            var cubeDimensionName = _cubeModelIdentifiersGenerator.GenerateCubeDimensionName(pipeline);
            return _cubeIdentifiersGenerator.SanitizeCubeDimensionName(cubeDimensionName);
        }

        private bool ShouldGenerateCubeDimension()
        {
            if (!ValidationContext.Pipeline.Analytics.MeasureGroupEnabled)
            {
                return false;
            }

            var primaryKey = _relationship.ResolvePrimaryKey();
            // The property pattern fails on a null primary key, so an unresolved key also makes
            // Validate return null.
            return primaryKey is { Analytics.DimensionEnabled: true };
        }
    }
}
