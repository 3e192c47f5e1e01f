/*
 * Creates process script references over PublishedProcessScriptResource. Each call wraps the given
 * state in a persisted reference backed by the repository, then in a ProcessScriptReference that
 * also receives the hydrater, this factory and the caller's pipeline reference factory.
 */
namespace ObmeDor.UI.Resources.DomainReferences
{
    using Core.DomainModel;
    using Core.DomainModel.Processing.Scripts;
    using Resources.Repository;

    /// <inheritdoc />
    public class PublishedMutableProcessScriptReferenceFactory : IMutableProcessScriptReferenceFactory
    {
        private readonly IRepository repository;
        private readonly IProcessScriptHydrater hydrater;

        public PublishedMutableProcessScriptReferenceFactory(IRepository repository, IProcessScriptHydrater hydrater)
        {
            this.repository = repository;
            this.hydrater = hydrater;
        }

        /// <inheritdoc/>
        public IMutableProcessScriptReference CreateProcessScriptProxy(IMutableProcessScriptReferenceState state, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // Apart from the published resource type, this matches the other process script
            // factory. A new reference pair is built on every call, with this factory instance
            // handed into it.
            return new ProcessScriptReference<PublishedProcessScriptResource>(
                new PersistedProcessScriptReference<PublishedProcessScriptResource>(repository, state),
                hydrater,
                this,
                pipelineReferenceFactory);
        }
    }
}
