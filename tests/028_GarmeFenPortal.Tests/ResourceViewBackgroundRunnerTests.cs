/*
 * A view scope's background runner runs an action in a scope of its own over the same resource
 * view state. The configuration passed to WithConfiguration registers RecordingAction there. The
 * action completes a TaskCompletionSource with the view state it was injected with. The test waits
 * up to 20 seconds and checks it received the same instance.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GarmeFen.Resources.DataSources;
using GarmeFen.Portal.Modules;
using Moq;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Threading;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ResourceViewBackgroundRunnerTests
    {
        // The runner a view scope hands the modeller's background commands (IModellerViewScopedBackgroundRunner): the
        // action runs later in a scope of its own over the same resource view state, with the configuration the caller added.
        [Fact]
        public async Task A_background_action_runs_in_its_own_scope_over_the_resource_view_state()
        {
            // The container is assembled from the portal assemblies' attributed classes and
            // default registrations, with Maybe support and a silent Serilog logger.
            var builder = new AutofacContainerBuilder();
            var assemblies = StartTests.PortalAssemblies();
            builder.RegisterAttributedClasses(assemblies.Assemblies.ToArray());
            builder.DefaultRegistrations(assemblies);
            builder.RegisterMaybe();
            builder.RegisterInstance(Serilog.Core.Logger.None).As<Serilog.ILogger>();
            var container = builder.Build();
            // GetUninitializedObject creates the data source without running any constructor,
            // which is enough to stand as the view state's resource.
            var resource = (OlapDataSource)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(OlapDataSource));
            var viewState = Mock.Of<IResourceViewState>(v => v.Resource == resource && v.ViewStateKey == new ViewStateKey("v1"));
            var ran = new TaskCompletionSource<IResourceViewState>();

            // The view scope is disposed right after Run, and the wait below does not depend on it
            // staying open.
            using (var viewScope = container.Resolve<IViewScopeBuilder>().ForResourceViewState(viewState, null).BeginScope())
            {
                viewScope.Resolve<IResourceViewStateScopedBackgroundRunner>()
                    .WithConfiguration(b => b.RegisterType<RecordingAction>())
                    .Run<RecordingAction, TaskCompletionSource<IResourceViewState>>(ran);
            }

            // If 20 seconds pass first, WhenAny returns the delay and Assert.Same fails instead of
            // hanging.
            Assert.Same(ran.Task, await Task.WhenAny(ran.Task, Task.Delay(TimeSpan.FromSeconds(20))));
            Assert.Same(viewState, ran.Task.Result);
        }

        /// <summary>
        /// The view state arrives by constructor injection from the action's scope, and Run passes
        /// it out through the TaskCompletionSource.
        /// </summary>
        public class RecordingAction : IBackgroundAction<TaskCompletionSource<IResourceViewState>>
        {
            private readonly IResourceViewState _viewState;

            public RecordingAction(IResourceViewState viewState) => _viewState = viewState;

            public Task Run(TaskCompletionSource<IResourceViewState> config)
            {
                config.SetResult(_viewState);
                return Task.CompletedTask;
            }
        }
    }
}
