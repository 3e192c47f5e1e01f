/*
 * Describes a free-text setting with a default value, a required substring, and flags for allowing
 * an empty value, sensitivity and a user name with domain. All of these are fixed at construction.
 * Accept sends it to the visitor's overload for this type.
 */
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class StringDataSourceSettingMetadata : DataSourceSettingMetadata, IStringDataSourceSettingMetadata
    {
        public StringDataSourceSettingMetadata(CommonDataSourceSettingDefinition setting, string defaultValue, bool canBeEmpty, 
            bool isSensitive, string requiredSubstring, bool isUserNameWithDomain) : base(setting)
        {
            DefaultValue = defaultValue;
            CanBeEmpty = canBeEmpty;
            IsSensitive = isSensitive;
            RequiredSubstring = requiredSubstring;
            IsUserNameWithDomain = isUserNameWithDomain;
        }

        public string DefaultValue { get; }
        public bool CanBeEmpty { get; }
        public bool IsSensitive { get; }
        /// <summary>
        /// The substring is only stored here; this class never compares it with any value.
        /// </summary>
        public string RequiredSubstring { get; }
        public bool IsUserNameWithDomain { get; }

        public override T Accept<T>(IDataSourceSettingMetadataVisitor<T> metadataVisitor)
        {
            return metadataVisitor.Visit(this);
        }
    }
}
