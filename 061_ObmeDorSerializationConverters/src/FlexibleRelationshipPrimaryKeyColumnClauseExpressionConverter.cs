/*
 * Converts the primary-key column clause of a flexible relationship to and from
 * SColumnClauseExpression, the same shape the filter column converter writes. Serializing builds
 * an SColumnReference field by field from the column's id, display name and database name, each
 * through its own injected converter. Deserializing converts the id first; a missing id gives a
 * state holding an empty ColumnReferenceState, and the name fields are then not read.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IFlexibleRelationshipPrimaryKeyColumnClauseExpressionConverter) })]
    public class FlexibleRelationshipPrimaryKeyColumnClauseExpressionConverter : ReferenceTypeConverter<FlexibleRelationshipPrimaryKeyColumnClauseExpressionState, SColumnClauseExpression>, IFlexibleRelationshipPrimaryKeyColumnClauseExpressionConverter
    {
        private IColumnIdConverter columnIdConverter;
        private IDisplayNameConverter displayNameConverter;
        private IDatabaseNameConverter databaseNameConverter;

        public FlexibleRelationshipPrimaryKeyColumnClauseExpressionConverter(
          IColumnIdConverter columnIdConverter,
          IDisplayNameConverter displayNameConverter,
          IDatabaseNameConverter databaseNameConverter)
        {
            this.columnIdConverter = columnIdConverter;
            this.displayNameConverter = displayNameConverter;
            this.databaseNameConverter = databaseNameConverter;
        }

        protected override SColumnClauseExpression ToSerializationModelWhenNotNull(
          FlexibleRelationshipPrimaryKeyColumnClauseExpressionState domainModel)
        {
            SColumnReference sColumnReference = this.SerializeColumnReference(domainModel.Column);
            return new SColumnClauseExpression()
            {
                Value = sColumnReference
            };
        }

        // Copies the three parts of the column reference one by one, calling each of the three
        // converters once per call.
        private SColumnReference SerializeColumnReference(IColumnReferenceState column)
        {
            return new SColumnReference()
            {
                ColumnId = this.columnIdConverter.ToSerializationModel(column.ColumnId),
                Name = this.displayNameConverter.ToSerializationModel(column.Name),
                DatabaseName = this.databaseNameConverter.ToSerializationModel(column.DatabaseName)
            };
        }

        protected override FlexibleRelationshipPrimaryKeyColumnClauseExpressionState ToDomainModelWhenNotNull(
          SColumnClauseExpression serializationModel)
        {
            ColumnId columnId = this.columnIdConverter.ToDomainModel(serializationModel.Value.ColumnId);
            // When the converted id equals null, Name and DatabaseName are never converted and the
            // reference comes from the parameterless constructor. For example, a stored reference
            // with no id but a Name of "Amount" comes back without that name. Otherwise all three
            // converted parts go into the reference.
            return columnId == (ColumnId)null ? new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState((IColumnReferenceState)new ColumnReferenceState()) : new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState((IColumnReferenceState)new ColumnReferenceState(columnId, this.displayNameConverter.ToDomainModel(serializationModel.Value.Name), this.databaseNameConverter.ToDomainModel(serializationModel.Value.DatabaseName)));
        }
    }
}
