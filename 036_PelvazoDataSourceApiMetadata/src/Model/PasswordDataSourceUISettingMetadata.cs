/*
 * Adds a tooltip key to the password setting, plus an Accept for the UI visitor.
 */
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class PasswordDataSourceUISettingMetadata : PasswordDataSourceSettingMetadata, IPasswordDataSourceUISettingMetadata
    {
        public string TooltipKey { get; }

        /// <summary>
        /// Tooltip comes before linkedUserNameSettingKey and both are strings, so swapping them
        /// still compiles but stores each value in the wrong property.
        /// </summary>
        public PasswordDataSourceUISettingMetadata(CommonDataSourceSettingDefinition setting, string tooltip, string linkedUserNameSettingKey, 
            bool canBeEmpty) : base(setting, linkedUserNameSettingKey, canBeEmpty)
        {
            TooltipKey = tooltip;
        }
        
        public T Accept<T>(IDataSourceUISettingVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
