/*
 * Runs schema upgrades over every resource in every organization, then builds one upgrade report
 * per organization. Upgrade walks the organizations in turn. For each, the upgrade actions from
 * the order generator pick the resources of their type that sit below their target version, and
 * those resources are upgraded in parallel. Each resource's XML is read from persistence,
 * upgraded, checked by loading it, and saved, along with any new resources the upgrade produces.
 * Per organization, a concurrent bag of resource properties and a resource-to-policy map are
 * shared across the parallel work, so new resources join later actions and inherit their parent's
 * policy.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Pages.Diagnostics;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Resources.Olap.Connection.Adomd;
using Pelvazo.Collections;

namespace GarmeFen.Portal {
  public class AllResourcesUpgrader : IAllResourcesUpgrader {
    public AllResourcesUpgrader(IPersistenceManager persistence, IResourceUpgrader resourceUpgrader, IResourceSchemaVersions resourceSchemaVersions, IUpgradeReportBuilder upgradeReportBuilder,
                                IApplicationUpgradeProgressTracker progressTracker, IResourceUpgradeCountTrackerFactory resourceUpgradeCountTrackerFactory, ISpecialFolderProvider specialFolderProvider,
                                ILogger logger, IResourceUpgradeOrderGenerator upgradeOrderSorter, CanQueryCacheForUpgrade canQueryCacheForUpgrade, IBrandingParameters brandingParameters,
                                IResourceRepository resourceRepository, DegreeOfParallelismSetting degreeOfParallelismSetting) {
      this.persistence = persistence;
      this.resourceUpgrader = resourceUpgrader;
      this.resourceSchemaVersions = resourceSchemaVersions;
      this.upgradeReportBuilder = upgradeReportBuilder;
      this.progressTracker = progressTracker;
      this.resourceUpgradeCountTrackerFactory = resourceUpgradeCountTrackerFactory;
      this.specialFolderProvider = specialFolderProvider;
      this.logger = logger;
      this.upgradeOrderSorter = upgradeOrderSorter;
      this.canQueryCacheForUpgrade = canQueryCacheForUpgrade;
      this.brandingParameters = brandingParameters;
      this.resourceRepository = resourceRepository;
      this.degreeOfParallelismSetting = degreeOfParallelismSetting;
    }
    public IEnumerable<Guid> Upgrade() {
      // Materialized once so the log entry and the emptiness check see the same set.
      var resourceTypesToUpgrade = resourceSchemaVersions.ResourceTypesToUpgrade.ToArray();
      logger.ForContext("ResourceTypesToUpgrade", resourceTypesToUpgrade).Information("{ResourceTypeCount} resource types require upgrades", resourceTypesToUpgrade.Length);

      // With nothing to upgrade, no organization is touched, no report is built and no schema
      // snapshot is saved.
      if (resourceTypesToUpgrade.None()) {
        return Array.Empty<Guid>();
      }

      // Materialized because it is walked twice: once for upgrading and once for building reports.
      var allOrganizations = persistence.AllOrganizations.ToArray();

      foreach (var org in allOrganizations) {
        UpgradeOrganizationResources(org);
      }

      var upgradeReportIds = CreateUpgradeReports(allOrganizations);
      // Reached only after every organization has been processed and the reports have been
      // attempted.
      resourceSchemaVersions.SaveSnapshot();
      return upgradeReportIds;
    }
    private void UpgradeOrganizationResources(Organization organization) {
      // New resources created during this organization's upgrade are added to this bag, so later
      // upgrade actions also pick them up.
      var allResourcesToUpgrade = new ConcurrentBag<ResourceProperties>(AllResourceProperties(organization));
      // Maps each resource id to its policy id, so new resources can inherit their parent's
      // policy. ToDictionary throws if the search returns the same id twice.
      var resourcePolicies = new ConcurrentDictionary<Guid, Guid>(allResourcesToUpgrade.ToDictionary(r => r.Id, r => r.Policy.Id));
      // An organization with no matching resources returns before any count tracker is created.
      if (allResourcesToUpgrade.None()) {
        logger.Information("No resources to upgrade for {@Organization} organization", organization);
        return;
      }
      logger.Information("Upgrading {ResourceCount} resources in {@Organization} organization", allResourcesToUpgrade.Count, organization);
      // The tracker starts from the initial count. CreateNewResource raises the total as upgrades
      // spawn further resources.
      var resourceUpgradeCountTracker = resourceUpgradeCountTrackerFactory.CreateResourceUpgradeCountTracker(organization, allResourcesToUpgrade.Count);

      // Bag entries are never updated after an upgrade, so one resource can match several actions.
      // For example, a resource of type T whose stored version is "1" matches the actions (T, 2)
      // and then (T, 3). The second time, its XML is reloaded from persistence, so it is upgraded
      // from 2 to 3.
      var resourceUpgradeActions = upgradeOrderSorter.Generate();
      // The cache override covers every action for this organization and is disposed once the loop
      // ends.
      using (CanQueryCacheFactory.Override(() => canQueryCacheForUpgrade)) {
        foreach (var upgradeAction in resourceUpgradeActions) {
          // The selection is copied into a list before the parallel run, so resources added to the
          // bag during this action only show up for later actions.
          var resourcesToUpgrade = allResourcesToUpgrade.Where(r => CanBeUpgradedByAction(r, upgradeAction)).ToList();
          if (resourcesToUpgrade.Any()) {
            logger.Information("Upgrading {ResourceCount} {ResourceType} resources to version v{ToVersion}", resourcesToUpgrade.Count, upgradeAction.Type, upgradeAction.To);

            // For each upgraded resource, the properties of the new resources it produced are
            // added back to the shared bag.
            resourcesToUpgrade.AsParallel().WithDegreeOfParallelism(degreeOfParallelismSetting).ForAll(r =>
                                                                                                            {
                                                                                                              UpgradeResourceFromPersistence(r, upgradeAction.To, resourceUpgradeCountTracker, resourcePolicies).Select(n => ResourceXml.GetResourceProperties(n.Resource))
                                                                                                                .ForEach(allResourcesToUpgrade.Add);
                                                                                                            });
          }
        }
      }
    }
    /// <summary>
    /// A resource with no schema version never matches. Otherwise the stored string is parsed as a
    /// Version and must be strictly below the action's target; for example, "2.1" matches a target
    /// of 3.0 but not 2.1.
    /// </summary>
    private static bool CanBeUpgradedByAction(ResourceProperties properties, ResourceVersionAction upgradeAction) =>
        properties.ResourceType == upgradeAction.Type && properties.SchemaVersion is { } schemaVersion && new Version(schemaVersion) < upgradeAction.To;
    private IEnumerable<NewResourceXml> UpgradeResourceFromPersistence(ResourceProperties resourceProperties, Version toVersion, IResourceUpgradeCountTracker resourceUpgradeCountTracker, ConcurrentDictionary<Guid, Guid> resourcePolicies) {
      // The whole load, upgrade and save of this resource runs inside a system user context, which
      // is disposed when the method returns.
      using var _ = new SystemUserContext();
      var initialResourceXml = persistence.GetResourceXml(resourceProperties.Id);

      // A missing XML still counts as upgraded, so the tracker's total can still be reached.
      if (initialResourceXml is null) {
        logger.Warning("Missing resource XML for {@Resource}", resourceProperties);
        resourceUpgradeCountTracker.IncrementNumberOfResourcesUpgraded();
        return Array.Empty<NewResourceXml>();
      }
      var newResources = UpgradeResource(resourceProperties, initialResourceXml, toVersion, resourceUpgradeCountTracker, resourcePolicies);
      // A resource is counted only on the action that brings it to its type's current version, so
      // several steps add just one count. The count happens even when UpgradeResource failed,
      // because that method swallows its errors.
      if (toVersion == resourceSchemaVersions.Current[resourceProperties.ResourceType]) {
        resourceUpgradeCountTracker.IncrementNumberOfResourcesUpgraded();
      }
      return newResources;
    }
    private IEnumerable<NewResourceXml> UpgradeResource(ResourceProperties resourceProperties, XElement resourceXml, Version toVersion, IResourceUpgradeCountTracker resourceUpgradeCountTracker, ConcurrentDictionary<Guid, Guid> resourcePolicies) {
      try {
        var upgradeResult = resourceUpgrader.UpgradeResource(resourceXml, toVersion, persistence, new ResourceUpgradeStrategy());

        // Validation only logs problems. It catches everything itself, so it never stops the save
        // below.
        ValidateUpgradeResults(resourceProperties, toVersion, upgradeResult);

        // New resources are created before the upgraded XML is saved. If one creation throws, the
        // catch below skips the remaining ones and the save, but the resources already created
        // remain.
        upgradeResult.NewResources.ForEach(xml => CreateNewResource(xml, resourceUpgradeCountTracker, resourcePolicies));
        persistence.SaveResource(upgradeResult.UpgradedXml);

        return upgradeResult.NewResources;
      } catch (Exception e) {
        logger.Warning(e, "Error upgrading {@Resource} from v{FromVersion} to v{ToVersion}", resourceProperties, resourceProperties.SchemaVersion, toVersion);
        return Array.Empty<NewResourceXml>();
      }
    }
    private void ValidateUpgradeResults(ResourceProperties resourceProperties, Version toVersion, ResourceUpgradeResult upgradeResult) {
      try {
        // A NullResource that carries an exception is rethrown with its original stack, so the
        // catch below logs it. A NullResource without one is logged with its reason. Any other
        // result counts as a successful load and is ignored.
        switch (Resource.LoadResource(upgradeResult.UpgradedXml)) {
          case NullResource nullResource when nullResource.Exception is not null:
            ExceptionDispatchInfo.Capture(nullResource.Exception).Throw();
            break;
          case NullResource { FailureReason: var reason }:
            logger.Warning("Couldn't load resource {@Resource} after upgrading from v{FromVersion} to v{ToVersion} because of {FailureReason} reason", resourceProperties, resourceProperties.SchemaVersion, toVersion,
                           reason);
            break;
        }
      } catch (Exception e) {
        logger.Warning(e, "Error deserializing {@Resource} after upgrading from v{FromVersion} to v{ToVersion}", resourceProperties, resourceProperties.SchemaVersion, toVersion);
      }
      // Each new resource is loaded in its own try block, so one that fails to load does not stop
      // checks on the rest.
      foreach (var resourceXml in upgradeResult.NewResources) {
        try {
          switch (Resource.LoadResource(resourceXml.Resource)) {
            case NullResource nullResource when nullResource.Exception is not null:
              ExceptionDispatchInfo.Capture(nullResource.Exception).Throw();
              break;
            case NullResource { FailureReason: var reason }:
              logger.Warning(
                             "Couldn't load new resource {NewResource} produced by upgrading {@Resource} from v{FromVersion} to v{ToVersion} because of {FailureReason} reason",
                             ResourceXml.ResourceNameSafe(resourceXml.Resource), resourceProperties, resourceProperties.SchemaVersion, toVersion, reason);
              break;
          }
        } catch (Exception e) {
          logger.Warning(e, "Error deserializing new resource {NewResource} produced by upgrading {@Resource} from v{FromVersion} to v{ToVersion}",
                         ResourceXml.ResourceNameSafe(resourceXml.Resource), resourceProperties, resourceProperties.SchemaVersion, toVersion);
        }
      }
    }
    private void CreateNewResource(NewResourceXml newResourceXml, IResourceUpgradeCountTracker resourceUpgradeCountTracker, ConcurrentDictionary<Guid, Guid> resourcePolicies) {
      // The type name is read before the try block so the finally block can use it even when
      // creation fails.
      var typeName = ResourceXml.ResourceTypeName(newResourceXml.Resource);

      // Raises the expected total before creating the resource. The finally block below may then
      // count it straight away.
      resourceUpgradeCountTracker.IncrementNumberOfResourcesToUpgrade();
      ResourceProperties? properties = null;
      try {
        properties = ResourceXml.GetResourceProperties(newResourceXml.Resource);

        // The parent must already be in the map, either from the initial search or added by an
        // earlier creation; otherwise the lookup throws, and the error is logged and rethrown. The
        // new resource gets its parent's policy and is not a policy root.
        properties.Policy = new PersistedObjectReference<Policy>(resourcePolicies[properties.Parent.Id]);
        properties.PolicyRoot = false;
        // Recorded so that resources later produced from this one can find their parent's policy.
        // If the id is already present, the first entry is kept.
        resourcePolicies.TryAdd(properties.Id, properties.Policy.Id);

        persistence.CreateResource(newResourceXml.Resource, properties, newResourceXml.SearchMetadata);
      } catch (Exception e) {
        // properties is null only if reading them failed, so the safe reader is used for the log.
        logger.Warning(e, "Error saving new resource {@NewResource} during upgrade", properties ?? ResourceXml.GetResourcePropertiesSafe(newResourceXml.Resource));
        throw;
      } finally {
        // Runs even when creation failed. A new resource already at its type's current version is
        // counted here; an older one is counted when a later action brings it to the current
        // version.
        if (resourceSchemaVersions.Current[typeName] == ResourceXml.GetSchemaVersion(newResourceXml.Resource)) {
          resourceUpgradeCountTracker.IncrementNumberOfResourcesUpgraded();
        }
      }
    }
    private IEnumerable<Guid> CreateUpgradeReports(IReadOnlyCollection<Organization> allOrganizations) {
      logger.Information("Building upgrade reports for {OrganizationCount} organizations", allOrganizations.Count);
      progressTracker.Update(DiagnosticText.Message_CreateUpgradeReports);

      // Searches again by type only, not by version, so a report covers every resource of an
      // upgraded type. Organizations with no such resources get no report.
      var organizationUpgradeInfos =
          allOrganizations.Select(org => new OrganizationUpgradeInfo(org, UpgradedResourceProperties(org).ToArray())).Where(i => i.ResourceProperties.Any());
      // Guid.Empty marks "no report" or "failed" and is filtered out. ToList forces the lazy
      // chain, so all reports are built here.
      return organizationUpgradeInfos.Select(CreateUpgradeReport).Where(i => i != Guid.Empty).ToList();
    }
    private Guid CreateUpgradeReport(OrganizationUpgradeInfo org) {
      try {
        // A null report means the builder found nothing to report for this organization.
        var report = upgradeReportBuilder.BuildReport(UpgradedResources(org.ResourceProperties), org.Organization.LocalizedName, brandingParameters);
        if (report is null) {
          logger.Information("No upgrade report needed for {@Organization} organization", org.Organization);
          return Guid.Empty;
        }
        // The report goes into the organization's upgrade-logs special folder, which is created if
        // it does not exist.
        report.Parent = (Resource)specialFolderProvider.GetOrCreateSpecialFolder(org.Organization, SpecialFolderIds.UpgradeLogs);
        resourceRepository.Create(report);
        logger.Information("Created upgrade report {@Resource} for {@Organization} organization", report, org.Organization);
        return report.Id;
      } catch (Exception e) {
        logger.Error(e, "Failed generating upgrade report for {@Organization} organization", org.Organization);
        return Guid.Empty;
      }
    }
    private IEnumerable<ResourceProperties> UpgradedResourceProperties(Organization org) =>
        persistence.SearchAllResourceProperties(org.Id, new ResourceTypeFilter(resourceSchemaVersions.ResourceTypesToUpgrade.Select(t => t.ResourceTypeName).ToArray()));

    /// <summary>
    /// Resources whose XML can no longer be read are dropped: the tuple becomes null and NotNull
    /// removes it.
    /// </summary>
    private IEnumerable<(XElement xml, ResourceProperties properties)> UpgradedResources(IEnumerable<ResourceProperties> resourceProperties) =>
        resourceProperties.Select(p => persistence.GetResourceXml(p.Id) is { } xml ? (xml, p) : ((XElement, ResourceProperties)?)null).NotNull();
    private IEnumerable<ResourceProperties> AllResourceProperties(Organization org) => persistence.SearchAllResourceProperties(org.Id, ResourcesRequiringUpgrade);

    /// <summary>
    /// Built anew on each access from the name and latest schema version of every type that needs
    /// upgrading.
    /// </summary>
    private ISearchFilter ResourcesRequiringUpgrade => new ResourceUpgradeFilter(resourceSchemaVersions.ResourceTypesToUpgrade.Select(t => Tuple.Create(t.ResourceTypeName, t.LatestSchemaVersion)));

    /// <summary>
    /// Pairs an organization with the properties of its resources of upgraded types. Only
    /// organizations with at least one such resource are created as input for a report.
    /// </summary>
    private record OrganizationUpgradeInfo(Organization Organization, IReadOnlyCollection<ResourceProperties> ResourceProperties);
    private readonly IPersistenceManager persistence;
    private readonly IResourceUpgrader resourceUpgrader;
    private readonly IResourceSchemaVersions resourceSchemaVersions;
    private readonly IUpgradeReportBuilder upgradeReportBuilder;
    private readonly IApplicationUpgradeProgressTracker progressTracker;
    private readonly IResourceUpgradeCountTrackerFactory resourceUpgradeCountTrackerFactory;
    private readonly ISpecialFolderProvider specialFolderProvider;
    private readonly ILogger logger;
    private readonly IResourceUpgradeOrderGenerator upgradeOrderSorter;
    private readonly CanQueryCacheForUpgrade canQueryCacheForUpgrade;
    private readonly IBrandingParameters brandingParameters;
    private readonly IResourceRepository resourceRepository;
    private readonly DegreeOfParallelismSetting degreeOfParallelismSetting;
  }
}
