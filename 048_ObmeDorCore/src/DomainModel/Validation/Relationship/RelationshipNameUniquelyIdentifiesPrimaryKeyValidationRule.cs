/*
 * Checks that every cube relationship with this relationship's name resolves to the same dimension
 * primary key, as looked up in the supplied CubeRelationshipSet.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class RelationshipNameUniquelyIdentifiesPrimaryKeyValidationRule : IValidationRule
    {
        private readonly ICubeRelationship _relationship;
        private readonly CubeRelationshipSet _cubeRelationshipSet;

        public RelationshipNameUniquelyIdentifiesPrimaryKeyValidationRule(
            IValidationContext validationContext,
            ICubeRelationship relationship,
            CubeRelationshipSet cubeRelationshipSet)
        {
            _relationship = relationship;
            _cubeRelationshipSet = cubeRelationshipSet;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipNameDoesNotUniquelyIdentifyPrimaryKeyDimension;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_relationship.Name.DefaultCultureValue).Add(CubeRelationshipPrimaryKeys());

        /// <summary>
        /// Builds the message list by quoting each primary key's display name and sorting the
        /// quoted names, so Customer and Account give "Account", "Customer".
        /// </summary>
        private string CubeRelationshipPrimaryKeys()
        {
            var keys = _cubeRelationshipSet.GetDimensionPrimaryKeysForRelationship(_relationship.Name.DefaultCultureValue)
                .Select(p => $"\"{p.Name.Display.DefaultCultureValue}\"");
            return string.Join(", ", keys.OrderBy(n => n));
        }

        public bool? Validate()
        {
            var primaryKeys = _cubeRelationshipSet.GetDimensionPrimaryKeysForRelationship(_relationship.Name.DefaultCultureValue);
            // Passes when the looked-up primary keys are all equal; the same lookup runs again
            // when the message arguments are built.
            return primaryKeys.AllEqual();
        }
    }
}
