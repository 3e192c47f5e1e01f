/*
 * Creates process script references over ProcessScriptResource. Each call wraps the given state in
 * a persisted reference backed by the repository, then in a ProcessScriptReference. That reference
 * also receives the hydrater, this factory and the caller's pipeline reference factory.
 */
namespace ObmeDor.UI.Resources.DomainReferences
{
    using Core.DomainModel;
    using Core.DomainModel.Processing.Scripts;
    using Resources.Repository;

    public class MutableProcessScriptReferenceFactory : IMutableProcessScriptReferenceFactory
    {
        private readonly IRepository repository;
        private readonly IProcessScriptHydrater hydrater;

        public MutableProcessScriptReferenceFactory(IRepository repository, IProcessScriptHydrater hydrater)
        {
            this.repository = repository;
            this.hydrater = hydrater;
        }

        /// <inheritdoc/>
        public IMutableProcessScriptReference CreateProcessScriptProxy(IMutableProcessScriptReferenceState state, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // A new reference pair is built on every call, and this factory instance is handed
            // into it.
            return new ProcessScriptReference<ProcessScriptResource>(
                new PersistedProcessScriptReference<ProcessScriptResource>(repository, state),
                hydrater,
                this,
                pipelineReferenceFactory);
        }
    }
}
