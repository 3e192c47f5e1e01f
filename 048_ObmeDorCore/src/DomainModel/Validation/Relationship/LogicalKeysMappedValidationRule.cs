/*
 * Checks that a relationship's mappings line up with the logical keys of each resolved primary
 * key. Every mapped primary-key column must be a warehouse key column, and every cube key column
 * must be mapped. Validate resolves the reporting relationships and keeps the non-attribute ones
 * that have mappings and whose primary key has analytics keys. It tests each of these and folds
 * the results into one nullable answer. The primary key last tested is kept in a field for the
 * message arguments.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class LogicalKeysMappedValidationRule : IValidationRule
    {
        private readonly IPipeline _pipeline;
        private readonly ICubeRelationship _relationship;
        private readonly IReportingRelationshipResolver _reportingRelationshipResolver;
        /// <summary>
        /// Written while Validate enumerates, so MessageArguments should be read after Validate.
        /// </summary>
        private IPipeline _relationshipPrimaryKey;

        public LogicalKeysMappedValidationRule(
            IValidationContext validationContext,
            IPipeline pipeline,
            ICubeRelationship relationship,
            IReportingRelationshipResolver reportingRelationshipResolver)
        {
            _pipeline = pipeline;
            _relationship = relationship;
            _reportingRelationshipResolver = reportingRelationshipResolver;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipDoesNotMapToLogicalKeys;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            StringFormatArguments.Empty
                .Add(_relationship.Name.DefaultCultureValue)
                .Add(_relationshipPrimaryKey.Name.Display.DefaultCultureValue);

        public bool? Validate()
        {
            // A many-to-many relationship bypasses logical key matching.
            if (ModellerCoreSwitch.TabularRelationshipCardinality.Enabled)
            {
                // Only checked when the switch is enabled; with it off, many-to-many relationships
                // go through the key comparison like any other.
                if (_relationship.Cardinality == RelationshipCardinality.ManyToMany) return true;
            }

            return _reportingRelationshipResolver.Resolve(_pipeline, _relationship)
                .Where(r =>
                    !r.IsAttributeRelationship
                    && r.Mappings.Any()
                    && r.PrimaryKey.Analytics.Keys.Any())
                .Select(RelationshipMatchLogicalKeys)
                .OrNullable();
        }

        private bool RelationshipMatchLogicalKeys(IResolvedReportingRelationship relationship)
        {
            _relationshipPrimaryKey = relationship.PrimaryKey;

            var schema = relationship.PrimaryKey.Schema;

            var warehouseKeyColumns = relationship.PrimaryKey
                .WarehouseKeyColumns(schema)
                .ToHashSet();

            var compositeKeyColumns = relationship.PrimaryKey.CubeKeyColumns(schema);

            var mappingColumns = relationship.Mappings
                .Select(m => m.PrimaryKey)
                .ToHashSet();

            // Example with warehouse keys {A, B} and cube keys {A}: mappings {A} pass, {A, C} fail
            // because C is not a warehouse key, and {B} fails because cube key A is unmapped.
            return mappingColumns.All(warehouseKeyColumns.Contains) &&
                   compositeKeyColumns.All(mappingColumns.Contains);
        }
    }
}
