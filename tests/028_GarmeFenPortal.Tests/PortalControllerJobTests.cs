/*
 * Runs the main actions of the template explorer, translation editor, upgrade page and resource
 * manipulation controllers inside the portal's container, with persistence and hosts mocked.
 * Portal builds the container over an in-memory resource dictionary and rebinds the process-wide
 * statics from it, so it runs before any resource is made. Each test seeds folders, policies and
 * resources with Stored, runs the action through Run under a system user, and asserts on the
 * returned result's Data. Dispose puts the saved statics back and clears the global routes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Persistence.Sql.Configuration;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Persistence;
using Moq;
using ModelState = ObmeDor.Core.DomainModel.ModelState;
using ModelName = ObmeDor.Core.DomainModel.ModelName;
using ObmeDor.UI.Resources;
using Pelvazo.DependencyInjection;
using Pelvazo.Olap;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Xunit;
using static GarmeFen.Portal.Tests.PortalServicesTests;

namespace GarmeFen.Portal.Tests
{
    // Each controller's main action, run as a request runs it through the portal's container; the SQL Server host
    // (the persistence manager, the system settings, the configured database) is the test's.
    [Collection("PortalStatics")]
    public class PortalControllerJobTests : IDisposable
    {
        /// <summary>
        /// The organization the IOrganizationSource mock hands out; its Id is what the search
        /// setups match on.
        /// </summary>
        private readonly Organization _organization = new() { Id = Guid.NewGuid() };
        private readonly Mock<IPersistenceManager> _persistence = new();
        /// <summary>
        /// Backing store for the GetResource and GetResourceProperties setups; an id not in it
        /// yields null.
        /// </summary>
        private readonly Dictionary<Guid, Resource> _stored = new();
        /// <summary>
        /// Captured when the test class is created, before Portal overwrites the statics, so
        /// Dispose can restore them.
        /// </summary>
        private readonly (IResourceTypeInfoManager, ISecureResourceService, ISecurityPrincipalProfileCache) _statics =
            (ResourceTypeInfoManager.Instance, SecureResourceService.Static, SecurityPrincipalProfileCache.Static);
        private IContainer _container;

        /// <summary>
        /// Makes a policy owned by the organization and registers it with the persistence mock so
        /// GetPolicy finds it by its id.
        /// </summary>
        private Policy OrganizationPolicy()
        {
            var policy = new Policy { Id = Guid.NewGuid(), Organization = new PersistedObjectReference<Organization>(_organization) };
            _persistence.Setup(p => p.GetPolicy(policy.Id)).Returns(policy);
            return policy;
        }

        /// <summary>
        /// Links the resource to an optional parent and policy by persisted references and files it
        /// under its Id, replacing any earlier entry with that Id.
        /// </summary>
        private T Stored<T>(T resource, Resource parent = null, Policy policy = null) where T : Resource
        {
            if (parent != null)
                resource.Properties.Parent = new PersistedObjectReference<Resource>(parent);
            if (policy != null)
                resource.Properties.Policy = new PersistedObjectReference<Policy>(policy);
            _stored[resource.Id] = resource;
            return resource;
        }

        // The portal's container over the test's hosts; resources are made after it, as their type infos come from it.
        private void Portal(Action<ContainerBuilder> hosts = null)
        {
            // The lambdas read the dictionary at call time, so resources stored after Portal has
            // run are still found.
            _persistence.Setup(p => p.GetResource(It.IsAny<Guid>())).Returns((Guid id) => _stored.TryGetValue(id, out var r) ? r : null);
            _persistence.Setup(p => p.GetResourceProperties(It.IsAny<Guid>())).Returns((Guid id) => _stored.TryGetValue(id, out var r) ? r.Properties : null);
            _container = PortalContainer(b =>
            {
                // One mock serves as persistence manager, resource provider and organizations, so
                // each setup on _persistence answers all three.
                b.RegisterInstance(_persistence.Object).As<IPersistenceManager>().As<IResourceProvider>().As<IOrganizations>();
                // Gives the container this test's organization, whose Id the search setups match.
                b.RegisterInstance(Mock.Of<IOrganizationSource>(o => o.Organization == _organization)).As<IOrganizationSource>();
                // Test-specific hosts are registered last, after the persistence and organization
                // registrations.
                hosts?.Invoke(b);
            });
            // As the start binds them.
            ResourceTypeInfoManager.Instance = _container.Resolve<IResourceTypeInfoManager>();
            SecureResourceService.Static = _container.Resolve<ISecureResourceService>();
            SecurityPrincipalProfileCache.Static = _container.Resolve<ISecurityPrincipalProfileCache>();
        }

        /// <summary>
        /// Restores the three statics and empties the global route table MvcRoutes fills, so later
        /// tests in the PortalStatics collection start from the earlier state.
        /// </summary>
        public void Dispose()
        {
            (ResourceTypeInfoManager.Instance, SecureResourceService.Static, SecurityPrincipalProfileCache.Static) = _statics;
            RouteTable.Routes.Clear();
        }

        // MVC's start: the portal's routes, which resource links are made from.
        private void MvcRoutes()
        {
            // The initializer gets fresh controller builder, binders and filter providers but the
            // global RouteTable, so the routes it maps are those link generation reads.
            var registration = new Mock<IMvcRegistration>();
            registration.SetupGet(r => r.ControllerBuilder).Returns(new ControllerBuilder());
            registration.SetupGet(r => r.Routes).Returns(RouteTable.Routes);
            registration.SetupGet(r => r.ModelBinders).Returns(new ModelBinderDictionary());
            registration.SetupGet(r => r.FilterProviders).Returns(new FilterProviderCollection());
            _container.Resolve<MvcInitializer>().Initialize(registration.Object);
        }

        private T Run<T>(Func<ILifetimeScope, T> action)
        {
            // As the portal's system jobs run (and RolesManagementControllerTests): the system user passes the permission checks.
            using (new SystemUserContext())
                return InRequest(_container, action);
        }

        // The template explorer's tree: the organization's expression templates in their folders.
        [Fact]
        public void TheTemplateExplorerListsTheTemplatesUnderTheirFolders()
        {
            Portal();
            var publicFolder = Stored(new Folder("Public"));
            // The public folder is the tree's root and is itself no node; only the Time folder
            // under it appears.
            _organization.PublicFolderReference = new PersistedObjectReference<Folder>(publicFolder);
            var policy = OrganizationPolicy();
            var timeFolder = Stored(new Folder("Time"), publicFolder, policy);
            var template = Stored(new ExpressionTemplate { Name = new LocalizableString("Year to date") }, timeFolder, policy);
            // The search returns only the template; the Time folder shows in the tree through the
            // template's parent reference.
            _persistence.Setup(p => p.SearchAllResources(_organization.Id, It.IsAny<PersistenceLogLevel>(), It.IsAny<ISearchFilter[]>())).Returns(new Resource[] { template });

            var tree = Run(scope => scope.Resolve<TemplateExplorerController>().GetTemplates().Data);

            var folder = Assert.Single(tree);
            // Time is a container and has children because the template is stored under it.
            Assert.Equal(("Time", true, true), (folder.Resource.Name, folder.Resource.IsContainer, folder.Resource.HasChildren));
            var leaf = Assert.Single(folder.Children);
            Assert.Equal((template.Id, "Year to date", false), (leaf.Resource.ResourceId, leaf.Resource.Name, leaf.Resource.IsContainer));
        }

        // The translation editor's model: the chosen folder and what is under it, each with its texts by culture.
        [Fact]
        public void TheTranslationModelHoldsTheResourcesUnderTheChosenFolderWithTheirTranslations()
        {
            Portal(b => b.RegisterInstance(Mock.Of<ISystemSettingsStore>()).As<ISystemSettingsStore>());
            MvcRoutes();
            var publicFolder = Stored(new Folder("Public"));
            var sales = Stored(new Folder("Sales"), publicFolder);
            var margin = Stored(new Folder("Margin"), sales);
            margin.Name.ImportTranslation("fr", "Marge");
            // Descendants of Sales come from this search alone, which returns only Margin, so the
            // model lists Sales and then Margin.
            _persistence.Setup(p => p.SearchDescendantResourceProperties(sales.Id, It.IsAny<ISearchFilter[]>())).Returns(new[] { margin.Properties });

            var model = Run(scope => scope.Resolve<TranslationController>().GetTranslations(new List<Guid> { sales.Id }).Data);

            Assert.Equal(new[] { sales.Id, margin.Id }, model.Resources.Select(r => r.Id));
            var marginModel = model.Resources.Last();
            Assert.Contains(marginModel.LocalizableItems, i => i.CultureValues.TryGetValue("fr", out var v) && v == "Marge");
            // Only fr is listed, the one culture Margin's imported name has.
            Assert.Equal(new[] { "fr" }, model.Cultures.Select(c => c.Code));
        }

        // The upgrade page's first call: the configured database, its stored version and whether it can be backed up.
        [Fact]
        public void TheUpgradeInformationNamesTheConfiguredDatabaseAndItsStoredVersion()
        {
            var settings = new Mock<ISystemSettingsStore>();
            // Only the ProductVersion setting is answered; its value is expected back as the
            // database version.
            settings.Setup(s => s.GetSetting(It.Is<ISetting>(x => x.Key == "ProductVersion"))).Returns("24.1.0");
            // The server and catalog of this connection string are what the upgrade info must
            // name.
            var database = new DatabaseConfiguration("Data Source=sql1;Initial Catalog=GarmeFen;Integrated Security=True");

            Portal(b =>
            {
                b.RegisterInstance(settings.Object).As<ISystemSettingsStore>();
                b.RegisterInstance(Mock.Of<IWebConfigDatabaseConfigurationStore>(s => s.DatabaseConfiguration == database)).As<IWebConfigDatabaseConfigurationStore>();
                b.RegisterInstance(Mock.Of<ISqlServerConnectionManager>()).As<ISqlServerConnectionManager>();
            });

            var info = Run(scope => scope.Resolve<UpgradeController>().UpgradeInfo().Data);

            Assert.Equal(("sql1", "GarmeFen", "24.1.0"), (info.Server, info.DatabaseName, info.DatabaseVersion));
            Assert.True(info.CanBackup);
            Assert.True(info.PromptForReportProductUsage);
        }

        // Adding calculations to models: each calculation becomes a reference of the model built on its database.
        [Fact]
        public void AddingCalculationReferencesSavesTheModelOfTheCalculationsDatabaseWithTheReference()
        {
            Portal();
            var policy = OrganizationPolicy();
            // The calculation's database is named Sales, as is the model below, and both carry the
            // organization's policy.
            var calculation = Stored(new PelvazoCalculatedMember { Connection = new CubeConnectionInfo { DatabaseName = "Sales", CubeName = "Sales" } }, policy: policy);
            var model = Stored(new ModelResource { Data = new ModelState(new ModelName(new LocalizableString("Sales"))) }, policy: policy);
            // The organization-wide property search returns the model as the only candidate.
            _persistence.Setup(p => p.SearchAllResourceProperties(_organization.Id, It.IsAny<ISearchFilter[]>())).Returns(new[] { model.Properties });
            Resource saved = null;
            // Captures the resource saved with no revision, so the test can check it is the model
            // holding the new reference.
            _persistence.Setup(p => p.SaveResource(It.IsAny<Resource>(), ResourceRevision.NoRevision)).Callback((Resource r, ResourceRevision _) => saved = r);

            var result = Run(scope => scope.Resolve<ResourceManipulationController>().AddCalculationReferences(new AddCalculationReferencesRequest(new[] { calculation.Id })).Data);

            Assert.True(result);
            Assert.Equal(model.Id, saved.Id);
            // The saved model refers to exactly the one calculation that was asked for.
            Assert.Equal(new[] { calculation.Id }, ((ModelResource)saved).ReferencedCalculations.Select(r => r.Id));
        }
    }
}
