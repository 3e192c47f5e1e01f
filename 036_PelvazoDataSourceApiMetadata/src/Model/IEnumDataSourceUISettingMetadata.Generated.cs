/*
 * The UI form of an enum setting. It adds only the control type. Listing base interfaces that
 * IEnumDataSourceSettingMetadata already brings in changes nothing in C#.
 */
using System.Data.Common;
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IEnumDataSourceUISettingMetadata : IEnumDataSourceSettingMetadata, IOptionedDataSourceSettingMetadata<string>, IDataSourceSettingMetadata, IDataSourceUISettingMetadata
    {
        EnumSettingControl ControlType { get; }
    }
}
