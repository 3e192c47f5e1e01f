/*
 * Checks that the cube dimension name generated for one relationship does not match, ignoring
 * case, the dimension name of any cube relationship that points at a different primary key.
 * Validate returns null when the primary key cannot be resolved. It passes early when this
 * relationship's name is not singular among all relationships. The sanitized name it compares is
 * stored in a field that MessageArguments reads, so the message arguments only carry a value after
 * Validate has reached the clash check.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class CubeRelationshipDimensionNameUniqueValidationRule : IValidationRule
    {
        private readonly ICubeRelationship _relationship;
        private readonly ICubeIdentifiersGenerator _cubeIdentifiersGenerator;
        private readonly ICubeModelIdentifiersGenerator _cubeModelIdentifiersGenerator;
        /// <summary>
        /// Set by HasDimensionNameClash, and stays null if Validate returned before that step.
        /// </summary>
        private string _cubeDimensionName;

        public CubeRelationshipDimensionNameUniqueValidationRule(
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

        public Enum Code => ValidationCode.DuplicateCubeRelationshipDimensionNames;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_cubeDimensionName);

        public bool? Validate()
        {
            if (_relationship.ResolvePrimaryKey() == null) return null;
            // Returning true here means a duplicated relationship name never also gives a
            // dimension-name error from this rule: two relationships both named "Customer",
            // compared ignoring case, pass.
            if (ThereAreDuplicateRelationshipNames()) return true;
            return !HasDimensionNameClash(_relationship);
        }

        private bool ThereAreDuplicateRelationshipNames() =>
            (!ValidationContext.Pipeline.AllRelationships
                .Select(r => r.Name.DefaultCultureValue)
                .Where(name => name.EqualsIgnoreCase(_relationship.Name.DefaultCultureValue))
                .IsSingular());

        private string GetRelationshipCubeDimensionName(ICubeRelationship relationship)
        {
            var cubeDimensionName = _cubeModelIdentifiersGenerator.GenerateCubeDimensionName(relationship);
            return _cubeIdentifiersGenerator.SanitizeCubeDimensionName(cubeDimensionName);
        }

        private bool HasDimensionNameClash(ICubeRelationship relationship1)
        {
            _cubeDimensionName = GetRelationshipCubeDimensionName(relationship1);
            // GetRelationshipNames leaves out relationships that share this relationship's primary
            // key, so they may produce the same dimension name without failing.
            return GetRelationshipNames(_relationship.PrimaryKeyReference).Any(name => name.EqualsIgnoreCase(_cubeDimensionName));
        }

        private IEnumerable<string> GetRelationshipNames(IPipelineReference primaryKey) =>
            GetCubeRelationshipsWithDifferentPrimaryKeyTo(primaryKey)
                .Select(p => _cubeIdentifiersGenerator.SanitizeCubeDimensionName(_cubeModelIdentifiersGenerator.GenerateCubeDimensionName(p)));

        private IEnumerable<ICubeRelationship> GetCubeRelationshipsWithDifferentPrimaryKeyTo(IPipelineReference primaryKey) =>
            ValidationContext.Pipeline.CubeRelationships
                .Where(r => r.PrimaryKeyReference != null && !r.PrimaryKeyReference.Equals(primaryKey));
    }
}
