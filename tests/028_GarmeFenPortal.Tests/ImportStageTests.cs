/*
 * Tests the import stage that checks an import set after it has been populated. An import made
 * only of resources from a newer server version must fail as empty. Such resources next to
 * importable ones must only produce a warning. The constructor sets up the resource type
 * information and the policy helper statics that resources read when they are constructed.
 * PipelineAfterPopulate then builds a pipeline in the state the populate stage would leave it in,
 * and each test runs EnsureNotEmptyAndValid directly against that pipeline.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Moq;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Reflection.Assemblies;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using Xunit;

public class ImportStageTests
{
    /// <summary>
    /// The container scans only the core assembly that holds Resource, and this provider supplies
    /// that list.
    /// </summary>
    class CoreAssemblies : IPelvazoAssemblyProvider
    {
        public IEnumerable<Assembly> Assemblies => new[] { typeof(Resource).Assembly };
    }

    public ImportStageTests()
    {
        // Resources look their type info up on construction, as the portal's container sets it up.
        var types = new AutofacContainerBuilder();
        // The attributed registrations below resolve IPelvazoAssemblyProvider, so the provider is
        // registered first.
        types.RegisterInstance(new CoreAssemblies()).As<IPelvazoAssemblyProvider>();
        types.RegisterAttributedClasses(typeof(Resource).Assembly);
        // Build runs before Resolve, and the resolved manager replaces the process-wide instance,
        // which stays set for every later test in the process.
        ResourceTypeInfoManager.Instance = types.Build().Resolve<IResourceTypeInfoManager>();
        // A resource made outside a signed-in organization takes the global policy.
        PolicyHelper.Static = Mock.Of<IPolicyHelper>();
    }

    /// <summary>
    /// Sets the fields that PopulateImportSet fills: the disconnected set of importable root
    /// resources and the invalid resources. The validation stage can then run without a source
    /// file.
    /// </summary>
    static ImportPipeline PipelineAfterPopulate(Resource[] imported, Resource[] invalid)
    {
        var set = new DisconnectedResourceSet();
        foreach (var resource in imported)
            set.RootResources.Add(new DisconnectedResourceItem<Resource>(resource, Enumerable.Empty<string>(), false));
        // No context is passed, because EnsureNotEmptyAndValid reads only the set and the invalid
        // list from the pipeline.
        return new ImportPipeline(null, new[] { ImportStage.PopulateImportSet, ImportStage.EnsureNotEmptyAndValid })
        {
            DisconnectedResourceSet = set,
            InvalidResources = invalid,
        };
    }

    /// <summary>
    /// Produces a resource whose XML could not be loaded, marked with the ResourceFromFuture
    /// failure reason, as the import sees it when it reads an XML element.
    /// </summary>
    static NullResource FromNewerServer() => NullResource.MakeFromFailedXml("<Resource />", FailureReason.ResourceFromFuture);

    [Fact]
    public void AnImportHoldingOnlyResourcesFromANewerVersionFailsWithNoResources()
    {
        // There are no importable resources and two resources from a newer version.
        var pipeline = PipelineAfterPopulate(new Resource[0], new Resource[] { FromNewerServer(), FromNewerServer() });

        // Nothing is left to import, so the stage throws the critical exception, which stops the
        // import.
        var ex = Assert.Throws<CriticalImportException>(() => new EnsureNotEmptyAndValid().Go(pipeline));

        Assert.Equal(ImportErrorType.NoResources, ex.ErrorType);
        // The message starts with the newer-version notice, with its {0} filled in with the count
        // of such resources, here 2.
        Assert.StartsWith(ImportText.Message_ResourcesFromFuture.Replace("{0}", "2"), ex.Message);
        // After the notice, the messages are joined by two HTML line breaks, and the no-resources
        // text comes last.
        Assert.EndsWith("<br><br>" + ImportText.Message_NoResources, ex.Message);
    }

    [Fact]
    public void ResourcesFromANewerVersionBesideImportableOnesOnlyWarn()
    {
        // One importable resource sits beside one newer-version failure and one Unknown failure.
        var pipeline = PipelineAfterPopulate(new Resource[] { new NullResource() },
            new Resource[] { FromNewerServer(), NullResource.MakeFromFailedXml("<Resource />", FailureReason.Unknown) });

        // With something left to import, the stage throws only the noncritical exception, so the
        // import can go on without the removed resources.
        var ex = Assert.Throws<NoncriticalImportException>(() => new EnsureNotEmptyAndValid().Go(pipeline));

        // The error type is ResourcesFromFuture even though an Unknown failure is also present.
        Assert.Equal(ImportErrorType.ResourcesFromFuture, ex.ErrorType);
        Assert.Equal(ImportText.Title_ResourcesRemoved, ex.Title);
    }
}
