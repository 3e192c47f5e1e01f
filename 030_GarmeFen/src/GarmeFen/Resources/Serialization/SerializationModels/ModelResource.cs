/*
 * Describes a model as a record built on Resource: the server and data source it references,
 * database and processing settings, reporting time zone and culture, OData exposure, modules,
 * processing configurations, parameters and owners. Option and collection properties start as
 * default instances or empty collections, so they are non-null unless set to null explicitly.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Core.Resources.SerializationModels;

public record ModelResource : Resource
{
    public Guid DomainObjectId { get; init; }
    public ResourceReference ModelServer { get; init; }
    public ResourceReference PrimaryDataSource { get; init; }
    public string CustomDatabaseName { get; init; }
    public DatabaseOptions DatabaseOptions { get; init; } = new();
    public bool WarehouseOnly { get; init; }
    public StorageEngine StorageEngine { get; init; } = StorageEngine.Ssas;
    public bool ProfileWithProcessedData { get; init; } = true;
    public ProcessingOptions ProcessingOptions { get; init; } = new();
    /// <summary>
    /// Defaults to the system identifier of UTC, wrapped in a BCL time zone id.
    /// </summary>
    public BclTimeZoneId ReportingTimeZone { get; init; } = new(TimeZoneInfo.Utc.Id);
    public string DefaultReportingCulture { get; init; } = "en";
    public bool DeployCalculations { get; init; }
    public bool EnableOData { get; init; }
    /// <summary>
    /// Starts empty, so a model built without OData needs no credentials.
    /// </summary>
    public SecureString ODataUserCredentials { get; init; } = SecureString.Empty;
    public IReadOnlyDictionary<string, ModelModule> Modules { get; init; } = new Dictionary<string, ModelModule>();
    public IReadOnlyList<ProcessConfiguration> ProcessConfigurations { get; init; } = Array.Empty<ProcessConfiguration>();
    public IReadOnlyList<ModelParameter> Parameters { get; init; } = Array.Empty<ModelParameter>();
    public IReadOnlyList<UserReference> ModelOwners { get; init; } = Array.Empty<UserReference>();
    public int SourceDimensionVersion { get; init; } = 1;
}
