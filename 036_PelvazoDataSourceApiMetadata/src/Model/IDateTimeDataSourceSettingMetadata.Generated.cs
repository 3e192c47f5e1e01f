/*
 * A date-time setting whose default is given as a year offset plus a fixed month and day.
 */
using System.Data.Common;
using Pelvazo.Attributes;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IDateTimeDataSourceSettingMetadata : IDataSourceSettingMetadata
    {
        int DefaultYearOffset { get; }
        int DefaultMonth { get; }
        int DefaultDay { get; }
    }
}
