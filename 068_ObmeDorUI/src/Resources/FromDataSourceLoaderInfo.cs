/*
 * Abstract base for the table and query loader kinds. It holds the data source's id and name plus
 * two filter flags.
 */
using System;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources;

public abstract class FromDataSourceLoaderInfo : LoaderInfo
{
    public Guid DataSourceId { get; set; }
    public string DataSourceName { get; set; }
    public bool HasCustomSourceFilters { get; set; }
    public bool HasGlobalDateFilterEnabled { get; set; }
}
