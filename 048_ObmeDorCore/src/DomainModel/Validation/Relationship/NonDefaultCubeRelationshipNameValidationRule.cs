/*
 * Fails with an error when a non-default relationship's name equals, ignoring case, the database
 * name derived for its primary-key pipeline. The check applies only when that pipeline resolves
 * and has dimensions enabled.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class NonDefaultCubeRelationshipNameValidationRule : IValidationRule
    {
        private readonly ICubeRelationship _relationship;

        public NonDefaultCubeRelationshipNameValidationRule(IValidationContext validationContext, ICubeRelationship relationship)
        {
            _relationship = relationship;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.NonDefaultCubeRelationshipNameClashesWithDefaultDimensionName;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_relationship.Name.DefaultCultureValue);

        public bool? Validate()
        {
            var primaryKey = _relationship.ResolvePrimaryKey();

            // No verdict when the primary key cannot be resolved or does not have dimensions
            // enabled.
            if (primaryKey == null || primaryKey.Analytics.DimensionEnabled == false)
            {
                return null;
            }

            // A default relationship always passes, whatever its name.
            if (_relationship.IsDefaultRelationship)
            {
                return true;
            }

            // The comparison is ordinal and case-insensitive. A name "Customer" against a derived
            // database name "CUSTOMER" clashes and gives false.
            return string.Equals(_relationship.Name.DefaultCultureValue, primaryKey.DerivedPipelineName.Database, StringComparison.OrdinalIgnoreCase) == false;
        }
    }
}
