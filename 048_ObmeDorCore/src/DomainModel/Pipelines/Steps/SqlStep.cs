/*
 * Wraps a stored SQL step state and exposes its SQL statement settings in two forms: the raw
 * settings read from the state, and a hydrated form built by the hydrater with the pipeline
 * reference factory.
 */
using JetBrains.Annotations;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;


namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    [PublicAPI]
    public class SqlStep : Step, ISqlStep
    {        
        private SqlStepState state;
        private IPipelineReferenceFactory pipelineReferenceFactory;
        private ISqlStatementSettingsHydrater sqlStatementSettingsHydrater;

        public SqlStep(SqlStepState state, IPipelineReferenceFactory pipelineReferenceFactory, ICommonStepImplementation commonStepImplementation, ISqlStatementSettingsHydrater sqlStatementSettingsHydrater) : base(commonStepImplementation)
        {
            this.state = state;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
            this.sqlStatementSettingsHydrater = sqlStatementSettingsHydrater;
        }        

        /// <summary>
        /// Hydrate runs on every read of this property; nothing is cached here, so each access
        /// calls the hydrater again.
        /// </summary>
        public IHydratedSqlStatementSettings HydratedSqlStatementSettings => sqlStatementSettingsHydrater.Hydrate(state.SqlStatementSettings, pipelineReferenceFactory);

        public SqlStatementSettings SqlStatementSettings => state.SqlStatementSettings;
    }
}
