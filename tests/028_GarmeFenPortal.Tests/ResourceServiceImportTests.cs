/*
 * Runs the import SOAP call end to end against a package written by the portal's own serializer.
 * The package is a "Sales" folder holding a "Regions" named set. Path lookups, connections, user
 * access and storage are mocks registered over the portal container, and results are read from the
 * repository's Create invocations. The fact checks that a new folder lands under the destination
 * and the set under that folder. The licensing, features, identity and secure-service statics are
 * taken from the container for the call and restored afterwards.
 */
using System;
using System.IO;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources.ImportExport;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.WebServices.v60;
using Moq;
using Pelvazo.Query.QueryParts;
using Pelvazo.Security;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class ResourceServiceImportTests
    {
        // The client's "import resources" SOAP call: a package the portal's export writes runs through every stage of
        // the import pipeline under the portal's own licence check (no licence installed), and its folder and the
        // resource in it are created under the destination folder.
        [Fact]
        public void ImportingAnExportedPackageCreatesItsResourcesUnderTheDestinationFolder()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // No database: the destination folder, the data source and the stored resources are the database's.
            var paths = new Mock<IOptionalOrganizationResourcePathLoader>();
            var connections = new Mock<IAllAnalysisServicesConnectionProvider>();
            var users = new Mock<IUserResourceService>();
            var insecure = Mock.Of<IInsecureResourceService>(); // the destination holds nothing yet
            var repository = new Mock<IResourceRepository>();
            var stored = Mock.Of<IResourceProvider>(); // nor under it
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            // The Moq mocks registered below replace the portal's own services in the container.
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            builder.RegisterInstance(paths.Object).As<IOptionalOrganizationResourcePathLoader>();
            builder.RegisterInstance(connections.Object).As<IAllAnalysisServicesConnectionProvider>();
            builder.RegisterInstance(users.Object).As<IUserResourceService>();
            builder.RegisterInstance(insecure).As<IInsecureResourceService>();
            builder.RegisterInstance(repository.Object).As<IResourceRepository>();
            builder.RegisterInstance(stored).As<IResourceProvider>();
            var container = builder.Build();
            // Type info must come from the container before the package is serialized or imported.
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();
            var destination = new Folder("Imports");
            var dataSourceId = Guid.NewGuid();
            // "/Imports" resolves to an in-memory folder for any organization.
            paths.Setup(p => p.GetResourceForRead("/Imports", It.IsAny<IOrganization>())).Returns(destination);
            // The data source path resolves to an id, and the id to connection info, so the import
            // can attach the cube.
            paths.Setup(p => p.ResolvePath("/Data/Sales cube", It.IsAny<IOrganization>())).Returns(dataSourceId);
            connections.Setup(c => c.GetServerConnectionInfo(dataSourceId)).Returns(Mock.Of<IServerConnectionInfo>());
            // Write access to the destination returns the same folder instance the path lookup
            // gave.
            users.Setup(u => u.GetResourceForWrite(destination.Id)).Returns(destination);
            // As the start sets them from the container: no licence is installed.
            var (solutions, features, identity, secureStatic) = (StaticSolutionsLicensingProvider.Current, LicensedFeaturesProvider.Instance, IdentityProvider.Current, SecureResourceService.Static);
            // ResourceService is created with new, so it reaches these services through the
            // statics, which therefore must come from the container.
            SecureResourceService.Static = container.Resolve<ISecureResourceService>();
            StaticSolutionsLicensingProvider.Current = container.Resolve<ISolutionLicensing>();
            LicensedFeaturesProvider.Instance = container.Resolve<ILicensedFeaturesProvider>();
            // The caller is already signed in (the system account), so the SOAP header isn't checked.
            IdentityProvider.Current = Mock.Of<ICurrentIdentityProvider>(i => i.HasIdentity && i.CurrentIdentity == InternalUsers.SystemUserIdentity);
            try
            {
                var sales = new Folder("Sales");
                var set = new DisconnectedResourceSet();
                // The folder and its named set carry paths of their own ("Sales" and "Sales",
                // "Regions") inside the package.
                var item = new DisconnectedResourceItem<Resource>(sales, new[] { "Sales" }, true);
                item.Children.Add(new DisconnectedResourceItem<Resource>(new PelvazoNamedSet { Name = new GarmeFen.Core.Localization.LocalizableString("Regions") }, new[] { "Sales", "Regions" }, false));
                set.RootResources.Add(item);
                // Written with the latest export version, so the package has the shape the import
                // reads.
                var package = container.Resolve<IZippedXmlDisconnectedResourceSetSerializer>().Serialize(set, ExportVersion.Latest);

                WebServiceResult result;
                // For the duration of the call, FakeInjection resolves ResourceService's
                // dependencies from this container.
                using (FakeInjection.Override(container.Resolve<IFakeInjector>()))
                {
                    // The package travels as base64, as a SOAP client would send it.
                    result = new ResourceService().ImportResources("/Imports", Convert.ToBase64String(package), "/Data/Sales cube");
                }

                // The result's message is shown if the import reports failure.
                Assert.True(result.Success, result.Message);
                // Each Create call's first argument is the resource being stored, in call order.
                var created = repository.Invocations.Where(i => i.Method.Name == nameof(IResourceRepository.Create)).Select(i => (Resource)i.Arguments[0]).ToList();
                var folder = Assert.Single(created.OfType<Folder>());
                Assert.Equal("Sales", folder.Name.Value);
                Assert.Equal(destination.Id, folder.ParentId);
                // The imported folder gets a new id rather than the one it had in the package.
                Assert.NotEqual(sales.Id, folder.Id);
                var namedSet = Assert.Single(created.OfType<PelvazoNamedSet>());
                // The named set is created under the new folder, not under the destination.
                Assert.Equal(folder.Id, namedSet.ParentId);
            }
            finally
            {
                (StaticSolutionsLicensingProvider.Current, LicensedFeaturesProvider.Instance, IdentityProvider.Current, SecureResourceService.Static) = (solutions, features, identity, secureStatic);
            }
        }
    }
}
