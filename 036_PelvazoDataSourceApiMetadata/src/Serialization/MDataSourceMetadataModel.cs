/*
 * Top-level serialized shape of a data source's metadata: identity and display fields, licensing,
 * settings, diagnostics, load defaults, capabilities and table labels. Properties marked required
 * must be set in an object initializer at compile time. Optional references and arrays stay null
 * when they are not supplied.
 */
using System;

using Pelvazo.Collections;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MDataSourceMetadataModel
  {
    public required string Group { get; set; }
    public string? LicenseGroup { get; set; }
    public bool IsGeneric { get; set; }
    public string? DescriptionKey { get; set; }
    public string? HelpUrl { get; set; }
    public string? HelpContextId { get; set; }
    public required string Name { get; set; }
    public string? DefaultName { get; set; }
    public required string Icon { get; set; }
    public required MDataSourceSettings Settings { get; set; }
    public MDiagnostic[]? Diagnostics { get; set; }
    public bool HasCustomGeneratedView { get; set; }
    public int? PreviewSize { get; set; }
    public int? MaxParallelQueries { get; set; }
    public MSourceLoadDefaultSettings? DefaultLoadSettings { get; set; }
    public MSupportedProcessorArchitecture[]? ProcessorArchitectures { get; set; }
    public MDataSourceCapabilities? Capabilities { get; set; }
    public MTableMetadata? Table { get; set; }
    public bool SupportsCxMigration { get; set; }
    public bool IsCloud { get; set; }
    public bool ConflictsWithSolutionSchemas { get; set; }
    /// <summary>
    /// Uses Maybe rather than a nullable string, unlike most optional text in this class.
    /// </summary>
    public Maybe<string> DisableIsCloud { get; set; }
    public required string License { get; set; }
    public bool Unlicensed { get; set; }
    /// <summary>
    /// Initialized to an empty array, so absent categories read as zero items rather than null.
    /// </summary>
    public string[] Categories { get; set; } = Array.Empty<string>();
    public string? SupportedVersions { get; set; }
    public bool IsBeta { get; set; }
    public bool IsLegacy { get; set; }
    public MLicenseLevel? LicenseLevel { get; set; }
  }
}
