/*
 * Describes a password setting: whether it may be empty and the key of the user name setting it is
 * linked to. Accept sends it to the visitor's matching overload.
 */
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class PasswordDataSourceSettingMetadata : DataSourceSettingMetadata, IPasswordDataSourceSettingMetadata
    {
        public PasswordDataSourceSettingMetadata(CommonDataSourceSettingDefinition setting, string linkedUserNameSettingKey, bool canBeEmpty) : base(setting)
        {
            CanBeEmpty = canBeEmpty;
            // This holds the key of another setting, not a user name value.
            LinkedUserNameSettingKey = linkedUserNameSettingKey;
        }

        public override T Accept<T>(IDataSourceSettingMetadataVisitor<T> metadataVisitor)
        {
            return metadataVisitor.Visit(this);
        }

        public bool CanBeEmpty { get; }
        public string LinkedUserNameSettingKey { get; }
    }
}
