/*
 * The complete settings definition of a source: a Version, one flat list of setting metadata,
 * basic settings split into groups, and advanced UI settings listed separately. Accept dispatches
 * the definition to a visitor.
 */
using System;
using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IDataSourceSettingsMetadataDefinitions
    {
        Version Version { get; }
        IReadOnlyList<IDataSourceSettingMetadata> AllSettingsMetadata { get; }
        IReadOnlyList<IDataSourceSettingsMetadataGroup> BasicSettingMetadataGroups { get; }
        IReadOnlyList<IDataSourceUISettingMetadata> AdvancedSettingsMetadata { get; }
        T Accept<T>(IDataSourceSettingsDefinitionsVisitor<T> visitor);
    }
}
