/*
 * Converts the settings of a common output step between the domain state and its serialized form,
 * in both directions. Column mappings go from a dictionary keyed by database name to a list of
 * name/id pairs and back. Each column id is passed through the column id converter. The optional
 * template reference goes through the template reference converter. One shared instance is
 * registered under its interface and is used by the common output step converter.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    [SingleInstance(As = new[] { typeof(ICommonOutputSettingsConverter) })]

    public class CommonOutputSettingsConverter :
        ReferenceTypeConverter<
            CommonOutputTransformSettingsState,
            SCdmSettings>,
        
        ICommonOutputSettingsConverter

    {
        private readonly ICommonOutputStepTemplateReferenceConverter templateReferenceConverter;
        private readonly IColumnIdConverter columnIdConverter;

        public CommonOutputSettingsConverter(ICommonOutputStepTemplateReferenceConverter templateReferenceConverter, IColumnIdConverter columnIdConverter)
        {
            this.templateReferenceConverter = templateReferenceConverter;
            this.columnIdConverter = columnIdConverter;
  
        }


        protected override SCdmSettings ToSerializationModelWhenNotNull(CommonOutputTransformSettingsState domainModel)
        {
            return new SCdmSettings
            {
                ColumnMappings = domainModel.ColumnMappings
                    .Select(v => new SCdmColumnMapping
                    {
                        Id = columnIdConverter.ToSerializationModel(v.Value),
                        DatabaseName = v.Key
                    }).ToList(),
                Template = domainModel.Template.Select(t => templateReferenceConverter.ToSerializationModel(t)).OrNull()
            };
        }

        protected override CommonOutputTransformSettingsState ToDomainModelWhenNotNull(SCdmSettings serializationModel)
        {
            // Rebuilding the dictionary with ToDictionary throws if two serialized mappings share
            // a DatabaseName, so a mapping list with duplicate names cannot be loaded.
            return new CommonOutputTransformSettingsState(
                templateReferenceConverter.ToDomainModel(serializationModel.Template).Maybe(),
                serializationModel.ColumnMappings.ToDictionary(c => c.DatabaseName, c => columnIdConverter.ToDomainModel(c.Id)));
        }
        
    }
}
