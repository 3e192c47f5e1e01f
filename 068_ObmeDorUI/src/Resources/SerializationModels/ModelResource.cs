using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources.SerializationModels;
using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Resources.SerializationModels;

/// <summary>Snapshot of a Modeller model.</summary>
public record ModelResource : Resource
{
    /// <summary>
    /// All state lives in readonly fields set only by the constructors or init accessors, so an
    /// instance never changes after it is built.
    /// </summary>
    private readonly DomainObjectId                  domainObjectId;
    private readonly ResourceReference               modelServer;
    private readonly ResourceReference               primaryDataSource;
    private readonly DatabaseName                    customDatabaseName;
    private readonly DatabaseOptions                 databaseOptions;
    private readonly bool                            warehouseOnly;
    private readonly SemanticLayerType               semanticLayerType;
    private readonly bool                            profileWithProcessedData;
    private readonly ProcessingOptions               processingOptions;
    private readonly BclTimeZoneId                   reportingTimeZone;
    private readonly string                          defaultReportingCulture;
    private readonly bool                            deployCalculations;
    private readonly bool                            enableOData;
    /// <summary>
    /// Marked persistence-only on its property, so the stored credentials are written with the
    /// saved model but kept out of other serialized forms.
    /// </summary>
    private readonly SecureString                    oDataUserCredentials;
    /// <summary>
    /// Unlike the other collections this is a mutable sorted dictionary, so modules stay ordered by
    /// key under ordinal-free default string comparison.
    /// </summary>
    private readonly SortedDictionary<string, ModelModule>       modules;
    /// <summary>
    /// Exposed read-only, but the list instance is shared rather than cloned, so the caller must
    /// not mutate the source list after assignment.
    /// </summary>
    private readonly IReadOnlyList<ProcessConfiguration> processConfigurations;
    private readonly IReadOnlyList<ModelParameter>       parameters;
    private readonly IReadOnlyList<UserReference>        modelOwners;
    private readonly int                             sourceDimensionVersion;
    private readonly bool                            measuresHaveNamePriorityInTabular;

    /// <summary>Initializes a new instance of the <see cref="ModelResource" /> class.</summary>
    public ModelResource() : base()
    {
        // Defaults here are what a model gets when a property is absent from the serialized form,
        // so changing them changes how older saved models load.
        domainObjectId                  = DomainObjectId.Empty;
        databaseOptions                 = new DatabaseOptions();
        // Profiling defaults to processed data; the other booleans default to false.
        profileWithProcessedData        = true;
        processingOptions               = new ProcessingOptions();
        // Reporting time defaults to UTC and culture to "en" so a new model always has a usable
        // reporting locale.
        reportingTimeZone               = new BclTimeZoneId(TimeZoneInfo.Utc.Id);
        defaultReportingCulture         = "en";
        oDataUserCredentials            = SecureString.Empty;
        modules                         = new SortedDictionary<string, ModelModule>();
        processConfigurations           = Array.Empty<ProcessConfiguration>();
        parameters                      = Array.Empty<ModelParameter>();
        modelOwners                     = Array.Empty<UserReference>();
        // Version starts at 1, not 0; a zero value can only come from an explicit init.
        sourceDimensionVersion          = 1;
    }

    /// <summary>Initializes a new instance of the <see cref="ModelResource" /> class.</summary>
    /// <param name="original">The <see cref="ModelResource" /> to copy from.</param>
    protected ModelResource([NotNull] ModelResource original) : base(original)
    {
        // The copy constructor backs record with-expressions and copies every field by reference,
        // so collections and option objects are shared between the original and the copy.
        domainObjectId                  = original.domainObjectId;
        modelServer                     = original.modelServer;
        primaryDataSource               = original.primaryDataSource;
        customDatabaseName              = original.customDatabaseName;
        databaseOptions                 = original.databaseOptions;
        warehouseOnly                   = original.warehouseOnly;
        semanticLayerType               = original.semanticLayerType;
        profileWithProcessedData        = original.profileWithProcessedData;
        processingOptions               = original.processingOptions;
        reportingTimeZone               = original.reportingTimeZone;
        defaultReportingCulture         = original.defaultReportingCulture;
        deployCalculations              = original.deployCalculations;
        enableOData                     = original.enableOData;
        oDataUserCredentials            = original.oDataUserCredentials;
        // The same dictionary is shared; adding or removing a module through either copy is
        // visible in both, and also changes what record equality compares.
        modules                         = original.modules;
        processConfigurations           = original.processConfigurations;
        parameters                      = original.parameters;
        modelOwners                     = original.modelOwners;
        sourceDimensionVersion          = original.sourceDimensionVersion;
        // Any new field must be added here too, or copies made with a with-expression silently
        // fall back to the type default for it.
        measuresHaveNamePriorityInTabular = original.measuresHaveNamePriorityInTabular;
    }

    /// <summary>Gets the domain object identifier of the model.</summary>
    public DomainObjectId DomainObjectId
    {
        get => domainObjectId;
        init => domainObjectId = value;
    }

    /// <summary>Gets an optional reference to the <see cref="ModelServerResource" /> to use in place of default server resolution strategies.</summary>
    public ResourceReference ModelServer
    {
        // Left null when not set, meaning no override of the server resolution.
        get => modelServer;
        init => modelServer = value;
    }

    /// <summary>Gets a reference to the <see cref="DataSourceResource" /> to use as the primary data source for this model.</summary>
    public ResourceReference PrimaryDataSource
    {
        get => primaryDataSource;
        init => primaryDataSource = value;
    }

    /// <summary>Gets an optional value for a custom database name to override the default value.</summary>
    public DatabaseName CustomDatabaseName
    {
        // Null when not set, so the default database name applies.
        get => customDatabaseName;
        init => customDatabaseName = value;
    }

    /// <summary>Gets the options used to define the database name and how the model’s database is managed on the server.</summary>
    public DatabaseOptions DatabaseOptions
    {
        get => databaseOptions;
        init => databaseOptions = value;
    }

    /// <summary>Gets a value indicating whether or not the model should be built as a warehouse.</summary>
    public bool WarehouseOnly
    {
        get => warehouseOnly;
        init => warehouseOnly = value;
    }

    /// <summary>Gets the type of semantic layer used to access the warehouse.</summary>
    public SemanticLayerType SemanticLayerType
    {
        get => semanticLayerType;
        init => semanticLayerType = value;
    }

    /// <summary>Gets a value indicating whether or not to profile with processed data.</summary>
    public bool ProfileWithProcessedData
    {
        get => profileWithProcessedData;
        init => profileWithProcessedData = value;
    }

    /// <summary>Gets the build behavior used to determine how the model should be processed by default.</summary>
    public ProcessingOptions ProcessingOptions
    {
        get => processingOptions;
        init => processingOptions = value;
    }

    /// <summary>Gets the time zone to display time related data in reports.</summary>
    public BclTimeZoneId ReportingTimeZone
    {
        get => reportingTimeZone;
        init => reportingTimeZone = value;
    }

    /// <summary>Gets the default culture to use for reporting.</summary>
    public string DefaultReportingCulture
    {
        get => defaultReportingCulture;
        init => defaultReportingCulture = value;
    }

    /// <summary>Gets a value indicating whether or not to deploy calculations on the model server.</summary>
    public bool DeployCalculations
    {
        get => deployCalculations;
        init => deployCalculations = value;
    }

    /// <summary>Gets a value indicating whether or not to enable OData.</summary>
    public bool EnableOData
    {
        get => enableOData;
        init => enableOData = value;
    }

    /// <summary>Gets the credentials used when impersonating a user with OData.</summary>
    [PersistenceOnly]
    public SecureString ODataUserCredentials
    {
        get => oDataUserCredentials;
        init => oDataUserCredentials = value;
    }

    /// <summary>Gets all the children <see cref="ModelModule" /> contained in the model.</summary>
    public SortedDictionary<string, ModelModule> Modules
    {
        get => modules;
        init => modules = value;
    }

    /// <summary>Gets all of the process configurations in the model.</summary>
    public IReadOnlyList<ProcessConfiguration> ProcessConfigurations
    {
        get => processConfigurations;
        init => processConfigurations = value;
    }

    /// <summary>Gets all the parameters in the model.</summary>
    public IReadOnlyList<ModelParameter> Parameters
    {
        get => parameters;
        init => parameters = value;
    }

    /// <summary>Gets all the <see cref="UserResource" /> that own the model.</summary>
    public IReadOnlyList<UserReference> ModelOwners
    {
        get => modelOwners;
        init => modelOwners = value;
    }

    /// <summary>Gets the source dimension version.</summary>
    public int SourceDimensionVersion
    {
        get => sourceDimensionVersion;
        init => sourceDimensionVersion = value;
    }

    /// <summary>Gets a value indicating whether or not measures have name priority when deploying tabular models.</summary>
    public bool MeasuresHaveNamePriorityInTabular
    {
        get => measuresHaveNamePriorityInTabular;
        init => measuresHaveNamePriorityInTabular = value;
    }
}
