/*
 * A read-only description of one data source type as a whole. It covers display and help keys,
 * grouping and categories, and default preview, process and load settings. It also holds supported
 * processor architectures, diagnostics, and the nested capability, settings-definition,
 * table-label and license objects. Licensing can be read through several members that sit side by
 * side: the License object, the LicenseLevel value, and the Unlicensed and IsBeta flags.
 * DisableIsCloud is a Maybe that may hold a condition next to the plain IsCloud flag.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IDataSourceMetadataModel
    {
        string DefaultName { get; }
        SourcePreviewSettings DefaultPreviewSettings { get; }
        SourceProcessSettings DefaultProcessSettings { get; }
        SourceLoadDefaultSettings DefaultLoadSettings { get; }
        string Group { get; }
        string LicenseGroup { get; }
        string[] Categories { get; }
        bool IsGeneric { get; }
        string DescriptionKey { get; }
        string HelpUrl { get; }
        string HelpContextId { get; }
        string Name { get; }
        string Icon { get; }
        IDataSourceSettingsMetadataDefinitions SettingMetadataDefinitions { get; }
        IReadOnlyList<SupportedProcessorArchitecture> SupportedProcessorArchitectures { get; }
        IDataSourceCapabilities Capabilities { get; }
        IDataSourceTableMetadata CustomTableMetadata { get; }
        bool SupportsCxMigration { get; }
        bool IsCloud { get; }
        bool ConflictsWithSolutionSchemas { get; }
        bool IsLegacy { get; }
        IDataSourceLicense License { get; }
        Maybe<IDisabledOnCondition> DisableIsCloud { get; }
        IReadOnlyList<DiagnosticMetadata> Diagnostics { get; }
        bool HasCustomGeneratedView { get; }
        bool Unlicensed { get; }
        string SupportedVersions { get; }
        bool IsBeta { get; }
        LicenseLevel LicenseLevel { get; }
    }
}
