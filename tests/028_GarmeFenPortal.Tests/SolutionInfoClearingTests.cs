/*
 * Drives the context menu's clear-info-for-solution action on a named set through the portal's own
 * container, with the resource services and repository mocked and no database. One helper builds
 * the container, the named set with its mapping and a request scope, runs the action, and returns
 * what the tests check. Each test only adds to the set's list before the action runs.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Web;
using System.Web.Routing;
using Autofac;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using Moq;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.QueryParts.TemplateInstances;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    /// <summary>
    /// The helper sets HttpContext.Current and ResourceTypeInfoManager.Instance, which the other
    /// PortalStatics tests set too, so these tests must not run alongside them.
    /// </summary>
    [Collection("PortalStatics")]
    public class SolutionInfoClearingTests
    {
        // The context menu's "clear info for solution" on a named set whose set list holds a mapping function: the
        // portal's cleaner hands the set to the named sets' cleaner, which empties the mapping's selected value, and
        // the set is saved.
        [Fact]
        public async Task ClearingANamedSetsSolutionInfoEmptiesItsMappingSelectionAndSavesIt()
        {
            // Nothing is added, so the set list holds only the mapping.
            var (namedSet, mapping, repository) = await ClearNamedSetWithMapping(_ => { });

            Assert.Null(mapping.GetInstanceValue("@Set"));
            repository.Verify(r => r.SaveOrCreate(namedSet, It.IsAny<ResourceRevision>()));
        }

        // The set list also holds a calculation on a stored template the user may not write: the template is left
        // as it is, and the named set is still cleared and saved.
        [Fact]
        public async Task ClearingANamedSetThatReferencesAResourceTheUserCannotWriteStillClearsAndSavesIt()
        {
            // The template added here is given no system id, and neither resource service has a
            // setup for it, so any lookup of it through their mocks gets Moq's default null.
            var (namedSet, mapping, repository) = await ClearNamedSetWithMapping(set => set.SetList.Sets.Add(new SetTemplateInstance(new ExpressionTemplateInstance(
                new ResourceReference<ExpressionTemplate>(new ExpressionTemplate { Type = TemplateType.Set, DefaultField = "@Set" }, ResourceReferenceType.Persisted)))));

            Assert.Null(mapping.GetInstanceValue("@Set"));
            repository.Verify(r => r.SaveOrCreate(namedSet, It.IsAny<ResourceRevision>()));
        }

        private static async Task<(PelvazoNamedSet, SetTemplateInstance, Mock<IResourceRepository>)> ClearNamedSetWithMapping(Action<PelvazoNamedSet> addToSet)
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var users = new Mock<IUserResourceService>();
            var insecure = new Mock<IInsecureResourceService>();
            var repository = new Mock<IResourceRepository>();
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            // No database: the resources come loaded.
            builder.RegisterInstance(users.Object).As<IUserResourceService>();
            builder.RegisterInstance(insecure.Object).As<IInsecureResourceService>();
            builder.RegisterInstance(repository.Object).As<IResourceRepository>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.IUserActionLogger>()).As<GarmeFen.Core.Logging.IUserActionLogger>();
            builder.RegisterInstance(Mock.Of<IResourceReferenceViewModelFactory>()).As<IResourceReferenceViewModelFactory>();
            var container = builder.Build();
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();
            // GetUninitializedObject makes the organisation without running a constructor, so all
            // its fields keep their defaults. The using keeps the override in place until the
            // helper returns, which is after the action.
            using var org = GarmeFen.Core.Security.Organization.OverrideCurrent((GarmeFen.Core.Security.Organization)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(GarmeFen.Core.Security.Organization)));

            // The MappingCalculation system id marks this template as the mapping calculation. The
            // value stored under "@Set" just below is the one the tests expect to be null
            // afterwards.
            var template = new ExpressionTemplate { Id = SystemResources.MappingCalculation, Type = TemplateType.Set, DefaultField = "@Set" };
            var mapping = new SetTemplateInstance(new ExpressionTemplateInstance(new ResourceReference<ExpressionTemplate>(template)));
            mapping.SetInstanceValue("@Set", "[Customer].[Region].&[North]");
            var namedSet = new PelvazoNamedSet();
            namedSet.SetList.Sets.Add(mapping);
            addToSet(namedSet);
            // Both services return the same object for the set's id. Whichever of them the action
            // loads for writing, the object saved is namedSet, so the repository check can match
            // it by reference.
            users.Setup(s => s.GetResourceForWrite(namedSet.Id)).Returns(namedSet);
            insecure.Setup(s => s.GetResourceForWrite(namedSet.Id)).Returns(namedSet);

            var previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                // The request scope is nested with a ProfileOptions registration, so the
                // controller is resolved where that option exists.
                var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()))
                    // As UserModule registers them for a user without a profile: kept in memory only.
                    .BeginLifetimeScope(b => b.RegisterInstance(new GarmeFen.Core.Security.ProfileOptions(null, Guid.Empty)).As<GarmeFen.Core.Security.IProfileOptions>());
                await scope.Resolve<ResourceContextMenuController>().ClearInfoForSolution(new[] { namedSet.Id });
            }
            finally
            {
                HttpContext.Current = previous;
            }

            // mapping is the very instance added to the set, so the tests read the cleared value
            // straight from it.
            return (namedSet, mapping, repository);
        }
    }
}
