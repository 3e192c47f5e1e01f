/*
 * Converts a step's per-column data info between two forms. For serialization it turns the map
 * from column id to column data info into a list of id/info pairs, and on reading it turns that
 * list back into a map.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = [typeof(IStepDataInfoConverter)])]
    public class StepDataInfoConverter : ReferenceTypeConverter<IStepDataInfo, SStepDataInfo>, IStepDataInfoConverter
    {
        private readonly IColumnIdConverter columnIdConverter;
        private readonly IColumnDataInfoConverter columnDataInfoConverter;

        public StepDataInfoConverter(IColumnIdConverter columnIdConverter, IColumnDataInfoConverter columnDataInfoConverter)
        {
            this.columnIdConverter = columnIdConverter;
            this.columnDataInfoConverter = columnDataInfoConverter;
        }

        protected override SStepDataInfo ToSerializationModelWhenNotNull(IStepDataInfo domainModel)
        {
            // The cast to the concrete StepDataInfo is needed to reach AllColumnsDataInfo; any
            // other IStepDataInfo implementation throws InvalidCastException here.
            var stepDataInfo = (StepDataInfo)domainModel;

            return new SStepDataInfo
            {
                Columns = stepDataInfo.AllColumnsDataInfo.Select(kv => new SColumnDataInfoMapping(
                    columnIdConverter.ToSerializationModel(kv.Key),
                    columnDataInfoConverter.ToSerializationModel(kv.Value)
                )).ToList()
            };
        }

        protected override IStepDataInfo ToDomainModelWhenNotNull(SStepDataInfo serializationModel)
        {
            // ToDictionary throws ArgumentException if two serialized entries convert to equal
            // column ids. An empty Columns list yields an empty map.
            return new StepDataInfo(
                serializationModel.Columns.ToDictionary(
                    kv => columnIdConverter.ToDomainModel(kv.ColumnId),
                    kv => columnDataInfoConverter.ToDomainModel(kv.DataInfo))
            );
        }
    }
}
