/*
 * Describes a setting that holds a long, with a default value and bounds that are fixed at
 * construction. Everything else comes from the shared definition passed to the base class.
 */
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class LongDataSourceSettingMetadata : DataSourceSettingMetadata, ILongDataSourceSettingMetadata
    {
        public LongDataSourceSettingMetadata(CommonDataSourceSettingDefinition setting, long defaultValue, DataSourceLongSettingValueBounds acceptableRange) : base(setting)
        {
            DefaultValue = defaultValue;
            AcceptableRange = acceptableRange;
        }

        public long DefaultValue { get; }
        public DataSourceLongSettingValueBounds AcceptableRange { get; }

        public override T Accept<T>(IDataSourceSettingMetadataVisitor<T> metadataVisitor)
        {
            // Overload resolution uses the static type of this, so a subclass that does not
            // override this method is visited as a plain long setting.
            return metadataVisitor.Visit(this);
        }
    }
}
