using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Modules
{
    /// <summary>
    /// Extension methods for <see cref="ContainerBuilder"/> to register components according to the
    /// server type of the user\'s currently-selected Model Server.
    /// </summary>
    public static class ModelServerAutofacExtensions
    {
        /// <summary>
        /// Registers a dependency that resolves according to current model server value.
        /// </summary>
        /// <typeparam name="T">The component type.</typeparam>
        /// <param name="builder">The builder.</param>
        /// <param name="selector">
        /// The callback used to resolve the dependency from the
        /// <see cref="IConfiguredModelServer"/>.
        /// </param>
        /// <param name="fallback">A fallback to resolve if the current model server is not set.</param>
        /// <returns>The registration.</returns>
        public static IRegistration RegisterUsingModelServer<T>(
            this ContainerBuilder builder,
            System.Func<IConfiguredModelServer, T> selector,
            System.Func<IComponentContext, T> fallback)
        {
            // Adapts a selector that ignores the component context to the two-argument overload,
            // so both share one registration path.
            return builder.RegisterUsingModelServer<T>(
                (ms, c) => selector(ms),
                fallback);
        }

        /// <summary>
        /// Registers a dependency that resolves according to current model server value.
        /// </summary>
        /// <typeparam name="T">The component type.</typeparam>
        /// <param name="builder">The builder.</param>
        /// <param name="selector">The callback used to resolve the dependency from the <see cref="IConfiguredModelServer"/>.</param>
        /// <param name="fallback">A fallback to resolve if the current model server is not set.</param>
        /// <returns>The registration.</returns>
        public static IRegistration RegisterUsingModelServer<T>(
            this ContainerBuilder builder,
            System.Func<IConfiguredModelServer, IComponentContext, T> selector,
            System.Func<IComponentContext, T> fallback)
        {
            // Resolved per request from the current model server; when none is selected the
            // fallback runs instead, so the fallback must be resolvable without a model server.
            return builder.Register(c => ResolveModelServer(c)
                    .Select(m => selector(m, c))
                    .Or(() => fallback(c)))
                .As<T>();
        }

        /// <summary>
        /// Registers a dependency that resolves according to current model server value
        /// and whether the model contains any cubes.
        /// </summary>
        /// <typeparam name="THasCube">The component type when the model has cubes.</typeparam>
        /// <typeparam name="TNoCube">The component type when the model does not have any cubes.</typeparam>
        /// <typeparam name="TNoModelSever">The component type when the model does not have a server.</typeparam>
        /// <typeparam name="TBase">The base type which all implementaiton to resolve.</typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns>The registration.</returns>
        public static IRegistration RegisterForModelCube<THasCube, TNoCube, TNoModelSever, TBase>(this ContainerBuilder builder)
            where THasCube : TBase
            where TNoCube : TBase
            where TNoModelSever : TBase
        {
            // Three outcomes: no model server gives TNoModelSever, a warehouse-only model gives
            // TNoCube, otherwise THasCube. Each concrete type must itself be registered, because
            // it is resolved by type here.
            return builder.Register(c => ResolveModelServer(c)
                            .Match(
                                modelServer => ResolveForCubeServer<THasCube, TNoCube, TBase>(c),
                                () => (TBase)c.Resolve<TNoModelSever>()))
                            .As<TBase>();
        }

        private static TBase ResolveForCubeServer<THasCube, TNoCube, TBase>(IComponentContext c) where THasCube : TBase where TNoCube : TBase
        {
            // Checked only after a model server is known to exist, so the judge is never asked
            // without one.
            if (c.Resolve<IWarehouseOnlyModelJudge>().IsWarehouseOnly()) return c.Resolve<TNoCube>();
            return (TBase)c.Resolve<THasCube>();
        }

        /// <summary>
        /// Read on every resolution rather than captured once, so a change of selected server takes
        /// effect on the next resolve.
        /// </summary>
        private static Maybe<IConfiguredModelServer> ResolveModelServer(IComponentContext c)
        {
            return c.Resolve<IModelServerProvider>().ModelServer;
        }
    }
}
