/*
 * A group of setting metadata tied to one DataSourceView and a category string, with its own
 * visitor entry point.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IDataSourceSettingsMetadataGroup
    {
        IReadOnlyList<IDataSourceSettingMetadata> Settings { get; }
        DataSourceView View { get; }
        string Category { get; }
        T Accept<T>(IDataSourceSettingsGroupVisitor<T> visitor);
    }
}
