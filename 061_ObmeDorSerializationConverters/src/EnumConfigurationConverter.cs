/*
 * Converts a picklist configuration between its domain form and its serialization form in both
 * directions. It copies the enabled and refresh flags and hands the caption column to an injected
 * column-reference converter.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.CubeModel;
using ObmeDor.SerializationModel;
using Pelvazo.Utilities;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] {typeof (IEnumConfigurationConverter)})]
    public class EnumConfigurationConverter : ReferenceTypeConverter<PicklistConfiguration, SEnumConfiguration>, IEnumConfigurationConverter
    {
        public EnumConfigurationConverter(ILocalColumnReferenceConverter columnConverter)
        {
            _columnConverter = columnConverter;
        }
        

        // The domain AutomaticMemberRefresh flag is written to the serialized AutomaticRefresh
        // value. The caption column is passed through Safe with the column converter. The reverse
        // method below mirrors this mapping field for field, reading AutomaticRefresh back into
        // the same constructor position.
        protected override SEnumConfiguration ToSerializationModelWhenNotNull(PicklistConfiguration domainModel)
                => new SEnumConfiguration(domainModel.Enabled, domainModel.AutomaticMemberRefresh, domainModel.CaptionColumn.Safe(column => _columnConverter.ToSerializationModel(column)));

        protected override PicklistConfiguration ToDomainModelWhenNotNull(SEnumConfiguration serializationModel)
                => new PicklistConfiguration(serializationModel.Enabled, serializationModel.AutomaticRefresh, serializationModel.CaptionColumn.Safe(column => _columnConverter.ToDomainModel(column)));

        private ILocalColumnReferenceConverter _columnConverter;
       
    }
}
