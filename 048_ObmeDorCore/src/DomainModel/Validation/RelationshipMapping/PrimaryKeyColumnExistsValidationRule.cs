/*
 * Fails with an error when a relationship mapping's primary key column cannot be found in the
 * schema of the relationship's resolved primary key. It gives null when the relationship has no
 * valid primary key reference, or when the mapping names no primary key column.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.RelationshipMapping
{
    internal class PrimaryKeyColumnExistsValidationRule : IValidationRule
    {
        private ICubeRelationship _relationship;

        public PrimaryKeyColumnExistsValidationRule(IValidationContext validationContext, ICubeRelationship relationship)
        {
            _relationship = relationship;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipPkColumnMissing;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Names the relationship, the mapping's primary key name, and the display name of the
        /// resolved primary key.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_relationship.Name.DefaultCultureValue)
            .Add(ValidationContext.CubeRelationshipMapping.PrimaryKey.Name)
            .Add(_relationship.ResolvePrimaryKey().Name.Display.DefaultCultureValue);

        public bool? Validate()
        {
            // Guarding on the reference first lets the later calls to ResolvePrimaryKey run only
            // for a present, valid reference.
            if (_relationship.PrimaryKeyReference == null || !_relationship.PrimaryKeyReference.IsValid)
            {
                return null;
            }

            // An unset column id gives null here; RelationshipHasPrimaryKeyColumnValidationRule,
            // which is yielded first in the rule set, is named for that case.
            if (ValidationContext.CubeRelationshipMapping.PrimaryKey.ColumnId == null)
            {
                return null;
            }

            return ValidationContext.CubeRelationshipMapping.PrimaryKey.Resolve(_relationship.ResolvePrimaryKey().Schema) != null;
        }
    }
}
