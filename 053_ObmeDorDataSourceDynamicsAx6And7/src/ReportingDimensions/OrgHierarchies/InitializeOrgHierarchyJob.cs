/*
 * Builds the pipeline for one organization hierarchy as a job and exposes it, with the hierarchy's
 * encoded code and name, as an initialized dimension. DimensionPipeline stays null until
 * PerformAction succeeds. Failures are rethrown as OrgHierarchyInitializationException unless
 * AlwaysThrow says the original exception must propagate.
 */
using Serilog;
using System.Threading;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.FinancialDimensions;
using Pelvazo.Text;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public class InitializeOrgHierarchyJob : Job, IInitializeDimensionJob
    {
        private readonly DynamicsAxOrgHierarchy orgHierarchy;
        private readonly IConfiguredDataSource dataSource;
        private readonly IDynamicsAxOrgHierarchyPipelineFactory pipelineFactory;

        public InitializeOrgHierarchyJob(
            DynamicsAxOrgHierarchy orgHierarchy,
            IConfiguredDataSource dataSource, 
            IDynamicsAxOrgHierarchyPipelineFactory pipelineFactory)
        {
            this.orgHierarchy = orgHierarchy;
            this.dataSource = dataSource;
            this.pipelineFactory = pipelineFactory;
        }

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                DimensionPipeline = pipelineFactory.Create(orgHierarchy, dataSource);
            }
            catch (System.Exception ex)
            {
                // Exceptions for which AlwaysThrow returns true are rethrown unchanged; all others
                // are wrapped, keeping the original as the inner exception.
                if (ex.AlwaysThrow()) throw;
                throw new OrgHierarchyInitializationException(ex);
            }
        }

        /// <summary>
        /// Reports Continue to the job infrastructure instead of the base behaviour.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;
        public string EncodedDimensionId => orgHierarchy.Code.Encode();
        public string DimensionName => orgHierarchy.Name;
        public IPipeline DimensionPipeline { get; private set; }
        /// <summary>
        /// No source dimension description is supplied for org hierarchies, so this is always null.
        /// </summary>
        public SourceDimension SourceDimensionInfo => null;
    }

    public class OrgHierarchyInitializationException : System.Exception
    {
        /// <summary>
        /// The message is the localized format text with the inner exception's message inserted.
        /// </summary>
        public OrgHierarchyInitializationException(System.Exception ex) 
            : base(DynamicsAxOrgHierarchiesText.OrgHierarchyInitializationExceptionFormat.FormatWith(ex.Message), ex)
        {
        }
    }
}
