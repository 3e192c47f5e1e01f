/*
 * Describes a string list setting that adds nothing to the shared definition. Its only behavior is
 * sending Accept to the visitor's overload for this type.
 */
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class StringListDataSourceSettingMetadata : DataSourceSettingMetadata, IStringListDataSourceSettingMetadata
    {
        public StringListDataSourceSettingMetadata(CommonDataSourceSettingDefinition setting) : base(setting)
        {
        }

        public override T Accept<T>(IDataSourceSettingMetadataVisitor<T> metadataVisitor)
        {
            return metadataVisitor.Visit(this);
        }
    }
}
