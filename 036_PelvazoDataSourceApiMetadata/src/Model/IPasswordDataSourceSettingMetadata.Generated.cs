/*
 * A password setting that may allow empty input and names the key of a linked user-name setting.
 */
using System.Data.Common;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IPasswordDataSourceSettingMetadata : IDataSourceSettingMetadata
    {
        bool CanBeEmpty { get; }
        string LinkedUserNameSettingKey { get; }
    }
}
