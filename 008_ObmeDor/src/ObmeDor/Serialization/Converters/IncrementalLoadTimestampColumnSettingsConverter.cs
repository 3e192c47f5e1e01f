/*
 * Converts incremental-load timestamp column settings to and from their serialization model. The
 * column name and last-value expression are copied unchanged, and the comparison operator is
 * mapped through the injected comparison operator converter.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = [typeof(IIncrementalLoadTimestampColumnSettingsConverter)])]
    public class IncrementalLoadTimestampColumnSettingsConverter : ReferenceTypeConverter<IncrementalLoadTimestampColumnSettings, STimestampIncrementalLoadSettings>, IIncrementalLoadTimestampColumnSettingsConverter
    {
        /// <summary>
        /// The injected operator converter is used in both directions, which keeps the domain and
        /// serialized operator enums separate types.
        /// </summary>
        private ITimestampComparisonOperatorConverter timestampComparisonOperatorConverter;

        public IncrementalLoadTimestampColumnSettingsConverter(ITimestampComparisonOperatorConverter timestampComparisonOperatorConverter)
        {
            this.timestampComparisonOperatorConverter = timestampComparisonOperatorConverter;
        }

        protected override STimestampIncrementalLoadSettings ToSerializationModelWhenNotNull(IncrementalLoadTimestampColumnSettings domainModel)
        {
            return new STimestampIncrementalLoadSettings
            {
                ColumnName = domainModel.ColumnName,
                ComparisonOperator = timestampComparisonOperatorConverter.ToSerializationModel(domainModel.ComparisonOperator),
                LastValueExpression = domainModel.LastValueExpression
            };
        }
        protected override IncrementalLoadTimestampColumnSettings ToDomainModelWhenNotNull(STimestampIncrementalLoadSettings serializationModel)
        {
            // Constructor arguments are positional: column name, converted operator, then
            // last-value expression. Keep this order in step with the constructor signature, since
            // the column name and expression would be swapped silently if their types match.
            return new IncrementalLoadTimestampColumnSettings(
                serializationModel.ColumnName, 
                timestampComparisonOperatorConverter.ToDomainModel(serializationModel.ComparisonOperator), 
                serializationModel.LastValueExpression);
        }
    }
}
