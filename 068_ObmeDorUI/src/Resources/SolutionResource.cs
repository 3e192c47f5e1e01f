/*
 * Describes a solution resource: its model and analytics content, the data sources it uses,
 * publisher data, version, icons, modules and licensing settings. ApplyDefaults fills the
 * development folder, the publisher and the licensing name when the resource is first set up.
 * OnExport runs when the resource is exported; it clears the update stamp and applies license
 * protection when a licensing name is set.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Contents;
using GarmeFen.Core.Contents.XmlSerialization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Text;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.UI.Resources;

[ResourceTypeInfo(typeof(SolutionResourceTypeInfo))]
[ContentType("SolutionResource")]
public class SolutionResource : Resource, INotifyOnExport, IContentProperties
{

    private string? _solutionNameForLicensing = "";

    /// <summary>
    /// Base defaults are applied first, because the development folder is taken from the parent id
    /// that Properties already holds.
    /// </summary>
    public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object? args)
    {
        base.ApplyDefaults(userProfile, args);

        DevelopmentFolderResourceReference = new ResourceReference<Folder>(Properties.Parent.Id);

        // Both publisher values come from the license publisher that is active when the defaults
        // are applied.
        PublisherKey = StaticSolutionsLicensingProvider.Current.ActiveLicensePublisher.PublisherKey;
        PublisherName = StaticSolutionsLicensingProvider.Current.ActiveLicensePublisher.PublisherName;
        // The licensing name starts as the default-culture name and can be changed afterwards.
        SolutionNameForLicensing = Name.DefaultCultureValue;
    }

    public string? ModelContent { get; set; }
    public string? AnalyticsContent { get; set; }
    public DataSourceSummary[] DataSources { get; set; } = [];

    public DateTime UpdateTime { get; set; }
    public User? UpdatedBy { get; set; }

    public Guid PrimaryDataSourceId { get; set; }
    /// <summary>
    /// SingleOrDefault gives null when no data source has the primary id, and throws if two data
    /// sources share it.
    /// </summary>
    public DataSourceSummary? PrimaryDataSource =>
        DataSources.SingleOrDefault(ds => ds.Id == PrimaryDataSourceId);
    public string? PublisherKey { get; set; }
    public string? PublisherName { get; set; }
    public string? Version { get; set; }
    public Icon? UploadedIcon { get; set; }
    public Icon? Icon { get; set; }
    public string[] Modules { get; set; } = [];
    public string[] SupportedSourceVersions { get; set; } = [];
    public SerializableHashSet<SolutionReportingCapabilities> ReportingCapabilities { get; set; } = new SerializableHashSet<SolutionReportingCapabilities>();
    public ResourceReference<Folder>? DevelopmentFolderResourceReference { get; set; }

    public void OnExport()
    {
        // The update time and user are cleared so they are not written into the export.
        UpdateTime = default;
        UpdatedBy = null;

        // Licensing runs only for a non-empty licensing name; ShouldLicense is passed through to
        // the controller.
        if (SolutionNameForLicensing.IsNotEmpty())
        {
            LicensingController.LicenseProtectResources(this.ToEnumerable(), SolutionNameForLicensing, PublisherName, ShouldLicense);
        }
    }

    public bool ShouldLicense { get; set; }
    public string? ContentSolutionName { get; set; }
    public string? SolutionNameForLicensing
    {
        // The getter never returns null: after setting null it reads back as an empty string.
        get => _solutionNameForLicensing ?? "";
        set => _solutionNameForLicensing = value;
    }
    public string? HelpUrl { get; set; }
}

public class DataSourceSummary
{
    [RequiresConcreteType]
    [ForXmlSerializationOnly]
    public DataSourceSummary()
    {
    }

    /// <summary>
    /// The summary takes id, name and description from the data source properties, with names in
    /// their default culture, and starts with an empty list of compatible packages.
    /// </summary>
    public DataSourceSummary(ResourceProperties dataSourceProperties)
    {
        Id = dataSourceProperties.Id;
        Name = dataSourceProperties.Name.DefaultCultureValue;
        Description = dataSourceProperties.Description.DefaultCultureValue;
        PackageId = dataSourceProperties.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>().PackageId;
        CompatibleDataSourcePackages = new();
    }

    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string PackageId { get; set; }

    /// <summary>
    /// The XML element is named CompatibleDataSourceTypes, not after the property, so stored
    /// documents use that name.
    /// </summary>
    [System.Xml.Serialization.XmlArray("CompatibleDataSourceTypes")]
    public List<string> CompatibleDataSourcePackages { get; set; }

    public bool CleanOnUpdate { get; set; }
}
