/*
 * Checks that, for each resolved attribute relationship of a cube relationship that has mappings,
 * the mapped columns cover the related attribute column and its additional key columns. Validate
 * resolves the reporting relationships, keeps attribute relationships with at least one mapping,
 * evaluates each with RelationshipMatchLogicalKeys, and passes the results to OrNullable.
 * RelationshipMatchLogicalKeys writes the primary key and attribute column into fields that
 * MessageArguments reads, so the message reflects the relationship most recently evaluated and
 * relies on Validate having run first.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class AttributeRelationshipLogicalKeysMappedValidationRule : IValidationRule
    {
        private readonly IPipeline _pipeline;
        private readonly ICubeRelationship _relationship;
        private readonly IReportingRelationshipResolver _reportingRelationshipResolver;
        /// <summary>
        /// Set only inside RelationshipMatchLogicalKeys, not by the constructor; MessageArguments
        /// reads both.
        /// </summary>
        private IPipeline _relationshipPrimaryKey;
        private IColumn _relatedAttributeColumn;

        public AttributeRelationshipLogicalKeysMappedValidationRule(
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

        public System.Enum Code => ValidationCode.AttributeRelationshipDoesNotMapToLogicalKeys;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_relationship.Name.DefaultCultureValue,
                (string)_relatedAttributeColumn.Name.Display,
                _relationshipPrimaryKey.Name.Display.DefaultCultureValue);

        public bool? Validate()
        {
            // Many-to-many relationships pass without a key check only while the switch is
            // enabled; with it off, cardinality is not consulted.
            if (ModellerCoreSwitch.TabularRelationshipCardinality.Enabled)
            {
                if (_relationship.Cardinality == RelationshipCardinality.ManyToMany)
                {
                    return true;
                }
            }
            return _reportingRelationshipResolver.Resolve(_pipeline, _relationship)
                .Where(r => r.IsAttributeRelationship && r.Mappings.Any())
                .Select(RelationshipMatchLogicalKeys)
                .OrNullable();
        }

        private bool RelationshipMatchLogicalKeys(IResolvedReportingRelationship r)
        {
            _relationshipPrimaryKey = r.PrimaryKey;
            var primaryKeySchema = r.PrimaryKey.Schema;
            // The first mapping's primary key column is treated as the related attribute column.
            _relatedAttributeColumn = r.Mappings.First().PrimaryKey;

            // Required columns are the attribute column followed by its additional key columns
            // resolved against the primary key schema, with unresolved ones dropped by NotNull.
            // Example: attribute A with additional keys B and C, mappings {A, B}: C is missing, so
            // the result is false.
            var referencedRelationshipColumns = _relatedAttributeColumn
                .ToEnumerable()
                .Concat(_relationshipPrimaryKey.Analytics.ColumnAnalytics[_relatedAttributeColumn.Id].AttributeAnalytics.AdditionalKeyColumns
                    .Select(a => a.Resolve(primaryKeySchema))
                    .NotNull());

            var relationshipColumns = r.Mappings.Select(m => m.PrimaryKey).ToHashSet();

            return referencedRelationshipColumns.All(relationshipColumns.Contains);
        }
    }
}
