/*
 * Wires the builders that turn resources and query parts into summaries. Resource summaries use
 * one decorated chain per lifetime scope; query parts use a general decorated chain for IQueryPart
 * plus one chain for each concrete part type. The private helpers pair each part's builder with a
 * node factory that fits the part's shape (unique name, typed template, external reference or
 * plain node), while two parts get a bare builder. The module also registers a factory delegate
 * for info providers and a scan of the provided assemblies for summary node comparers.
 */
using GarmeFen.Portal.Models.QueryParts;
using GarmeFen.Portal.Models.QueryParts.Template;
using Pelvazo.Query.QueryParts;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules
{
    public class SummaryModule : Module
    {
        private readonly IPelvazoAssemblyProvider _assemblyProvider;

        public SummaryModule(IPelvazoAssemblyProvider assemblyProvider)
        {
            _assemblyProvider = assemblyProvider;
        }

        protected override void Load(ContainerBuilder builder)
        {
            // One instance of this chain is kept per lifetime scope, so resolves within a request
            // scope share it.
            builder.RegisterDecorated<IAsyncResourceSummaryBuilder>(new []{typeof(SwitchingResourceSummaryBuilder), typeof(GarmeFen.Portal.Models.Blobs.SwitchingBlobResourceSummaryBuilder), typeof(CachingResourceSummaryBuilder)})
                .As<IAsyncResourceSummaryBuilder>().InstancePerLifetimeScope();

            // The open generic is registered so that any closed form of it, including those named
            // in the calls below, can be resolved.
            builder.RegisterGeneric(typeof(TemplateAugmentableQueryPartSummaryBuilder<>));
            // The general IQueryPart chain; unlike the resource chain above, no lifetime is given
            // here.
            builder.RegisterDecorated<IQueryPartSummaryBuilder<IQueryPart>>(new[] { typeof(DynamicQueryPartSummaryBuilder), typeof(SafeQueryPartSummaryBuilder), typeof(UnwrappingQueryPartSummaryBuilder) }).As<IQueryPartSummaryBuilder<IQueryPart>>();
            // These six part types have unique names, so their builders are paired with
            // HasAUniqueNameQueryPartNodeFactory.
            RegisterBuilderWithUniqueName<TemplateAugmentableQueryPartSummaryBuilder<DimensionAttribute>, DimensionAttribute>(builder);
            RegisterBuilderWithUniqueName<TemplateAugmentableQueryPartSummaryBuilder<Dimension>, Dimension>(builder);
            RegisterBuilderWithUniqueName<TemplateAugmentableQueryPartSummaryBuilder<Hierarchy>, Hierarchy>(builder);
            RegisterBuilderWithUniqueName<TemplateAugmentableQueryPartSummaryBuilder<Level>, Level>(builder);
            RegisterBuilderWithUniqueName<TemplateAugmentableQueryPartSummaryBuilder<Member>, Member>(builder);
            RegisterBuilderWithUniqueName<TemplateAugmentableQueryPartSummaryBuilder<NamedSet>, NamedSet>(builder);
            // These four use the plain QueryPartNodeFactory, which the helper requires only to be
            // an IQueryPart.
            RegisterBuilderWithNode<TemplateAugmentableQueryPartSummaryBuilder<ReferenceSet>, ReferenceSet>(builder);
            RegisterBuilderWithNode<TemplateAugmentableQueryPartSummaryBuilder<RawSetFilter>, RawSetFilter>(builder);
            RegisterBuilderWithNode<TemplateAugmentableQueryPartSummaryBuilder<ReferenceMember>, ReferenceMember>(builder);
            RegisterBuilderWithNode<TemplateAugmentableQueryPartSummaryBuilder<MeasureGroup>, MeasureGroup>(builder);

            // Part-specific builders, again with the plain node factory.
            RegisterBuilderWithNode<MemberSetSummaryBuilder, MemberSet>(builder);
            RegisterBuilderWithNode<SetListSummaryBuilder, SetList>(builder);

            // Registered as the builder type alone, with no node factory around it.
            RegisterBuilder<SetComponentContainerSetSummaryBuilder, SetComponentContainerSet>(builder);
            RegisterBuilder<FormulaMemberSummaryBuilder, FormulaMember>(builder);

            // Parts that contain external query parts get ExternalQueryPartNodeFactory with their
            // builder.
            RegisterBuilderWithExternalReference<CalculatedMemberInstanceSummaryBuilder, PelvazoCalculatedMemberInstance>(builder);
            RegisterBuilderWithExternalReference<NamedSetInstanceSummaryBuilder, PelvazoNamedSetInstance>(builder);

            // Each template type shares the builder TypedTemplateInstanceSummaryBuilder<T>, so
            // only the part type is named; a new template type needs its own line here.
            RegisterBuilderWithTypedTemplate<MemberTemplateInstance>(builder);
            RegisterBuilderWithTypedTemplate<SetTemplateInstance>(builder);
            RegisterBuilderWithTypedTemplate<NumericTemplateInstance>(builder);
            RegisterBuilderWithTypedTemplate<BooleanTemplateInstance>(builder);
            RegisterBuilderWithTypedTemplate<KpiPinTemplateInstance>(builder);
            RegisterBuilderWithTypedTemplate<CalculationTemplateInstance>(builder);
            RegisterBuilderWithTypedTemplate<TupleTemplateInstance>(builder);
            RegisterBuilderWithTypedTemplate<OperatorTemplateInstance>(builder);
            // Each summary gets an info provider for its cube and query parts; the icon provider is shared.
            builder.Register<QueryPartInfoProviderFactory>(c =>
            {
                // Resolved once when the factory delegate is built, then captured, so every
                // provider the delegate creates uses this same icon provider.
                var iconProvider = c.Resolve<IQueryPartSummaryIconProvider>();
                return (cubeDefinition, queryParts, resourceProperties) => new QueryPartInfoProvider(cubeDefinition, queryParts, resourceProperties, iconProvider);
            });
            // The assembly list is read from the provider when the module loads; this is the only
            // use of the constructor argument.
            builder.Register(typeof(ISummaryNodeComparer<>), _assemblyProvider.Assemblies);
        }

        /// <summary>
        /// Pairs the given builder with HasAUniqueNameQueryPartNodeFactory&lt;T&gt; in one
        /// decorated registration; the constraints make the compiler reject a part type without a
        /// unique name.
        /// </summary>
        private static void RegisterBuilderWithUniqueName<TBuilder, T>(ContainerBuilder builder) where TBuilder : IQueryPartSummaryBuilder<T> where T : IHasAUniqueName, IQueryPart
        {
            builder.RegisterDecorated<IQueryPartSummaryBuilder<T>>(new[] { typeof(TBuilder), typeof(HasAUniqueNameQueryPartNodeFactory<T>) })
                .As<IQueryPartSummaryBuilder<T>>();
        }
        /// <summary>
        /// The builder is fixed to TypedTemplateInstanceSummaryBuilder&lt;T&gt;, so callers choose
        /// only the template type, which must derive from TypedTemplateInstance.
        /// </summary>
        private static void RegisterBuilderWithTypedTemplate<T>(ContainerBuilder builder) where T : TypedTemplateInstance, IQueryPart
        {
            builder.RegisterDecorated<IQueryPartSummaryBuilder<T>>(new[] { typeof(TypedTemplateInstanceSummaryBuilder<T>), typeof(TypedTemplateInstanceQueryPartNodeFactory<T>) })
                .As<IQueryPartSummaryBuilder<T>>();
        }
        /// <summary>
        /// Same pattern with ExternalQueryPartNodeFactory&lt;T&gt;, limited to parts implementing
        /// IExternalQueryPartContainer.
        /// </summary>
        private static void RegisterBuilderWithExternalReference<TBuilder, T>(ContainerBuilder builder) where TBuilder : IQueryPartSummaryBuilder<T> where T : IExternalQueryPartContainer, IQueryPart
        {
            builder.RegisterDecorated<IQueryPartSummaryBuilder<T>>(new[] { typeof(TBuilder), typeof(ExternalQueryPartNodeFactory<T>) })
                .As<IQueryPartSummaryBuilder<T>>();
        }
        /// <summary>
        /// General pattern with QueryPartNodeFactory&lt;T&gt;, open to any query part.
        /// </summary>
        private static void RegisterBuilderWithNode<TBuilder, T>(ContainerBuilder builder) where TBuilder : IQueryPartSummaryBuilder<T> where T : IQueryPart
        {
            builder.RegisterDecorated<IQueryPartSummaryBuilder<T>>(new[] { typeof(TBuilder), typeof(QueryPartNodeFactory<T>) })
                .As<IQueryPartSummaryBuilder<T>>();
        }
        /// <summary>
        /// Plain registration with no node factory and no decorator chain.
        /// </summary>
        private static void RegisterBuilder<TBuilder, T>(ContainerBuilder builder) where TBuilder : IQueryPartSummaryBuilder<T> where T : IQueryPart
        {
            builder.RegisterType<TBuilder>().As<IQueryPartSummaryBuilder<T>>();
        }
    }
}
