/*
 * The UI form of a string setting. It adds a placeholder and a choice between a single-line and a
 * multi-line control.
 */
using System.Data.Common;
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IStringDataSourceUISettingMetadata : IStringDataSourceSettingMetadata, IDataSourceSettingMetadata, IDataSourceUISettingMetadata
    {
        string Placeholder { get; }
        StringSettingControl ControlType { get; }
    }
}
