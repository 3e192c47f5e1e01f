/*
 * Job that synchronizes reporting calculations with a Tabular model through the calculation-group
 * deployer. When the model's DeployCalculations flag is set, every calculation from the source is
 * deployed. When it is not set, an empty list is deployed, which the log messages call clearing.
 * The connection comes from the configured cube server and the target database name comes from the
 * model resource. The same object acts as the user-deploy job of ISyncReportingCalculationsJob and
 * never reports failed deployments or a not-supported exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Serilog;

using GarmeFen.Core.Localization;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Jobs;
using ObmeDor.Ssas.Tabular;
using ObmeDor.UI.Resources;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.ModelServers.DeployToCube
{
    public class TabularSyncUserReportingCalculationsJob : ObmeDor.Core.DomainModel.Processing.Jobs.Job,
                                                           IDeployUserReportingCalculationsJob,
                                                           IJob,
                                                           ISyncReportingCalculationsJob
    {
        private readonly IDeployCalculationGroupToTabular deployer;
        private readonly ITabularCalculationSource calculationSource;
        private readonly IReadOnlyModel model;
        private readonly ICubeServerProvider cubeServerProvider;
        private readonly IModelResource modelResource;

        public TabularSyncUserReportingCalculationsJob(
            IDeployCalculationGroupToTabular deployer,
            ITabularCalculationSource calculationSource,
            IReadOnlyModel model,
            ICubeServerProvider cubeServerProvider,
            IModelResource modelResource)
        {
            this.deployer = deployer;
            this.calculationSource = calculationSource;
            this.model = model;
            this.cubeServerProvider = cubeServerProvider;
            this.modelResource = modelResource;
            this.DeployedCalculations = Array.Empty<LocalizableString>();
        }
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        protected override void PerformAction(ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            var stopwatch = Stopwatch.StartNew();

            // When the flag is off, the source is not queried at all and the empty array still
            // goes through the deploy below.
            IReadOnlyList<PelvazoCalculatedMember> deployable = this.model.DeployCalculations
                ? this.calculationSource.GetCalculationsForModel()
                : Array.Empty<PelvazoCalculatedMember>();

            logger.Debug(
                this.model.DeployCalculations
                    ? "Deploying reporting calculations to tabular model"
                    : "Clearing reporting calculations from tabular model");

            // Each of the three server kinds supplies its own connection info. With no cube server
            // configured, the job throws ModelServerNotFoundException, which nothing here catches.
            var connectionInfo = this.cubeServerProvider.Cube.Match(
                analysisServices => analysisServices.ConnectionInfo,
                provisionedAnalysisServices => provisionedAnalysisServices.ConnectionInfo,
                azureAnalysisServices => azureAnalysisServices.ConnectionInfo,
                _ => throw new ModelServerNotFoundException());

            string databaseName = this.modelResource.Data.DatabaseName;

            this.deployer.Deploy(
                deployable,
                connectionInfo,
                databaseName);

            // This is set only after Deploy returns, so a failed deploy leaves the empty array
            // assigned in the constructor.
            DeployedCalculations = deployable
                .Select(c => c.Name)
                .ToArray();

            logger.Debug(
                this.model.DeployCalculations
                    ? "Deployed reporting calculations to tabular model in {ElapsedTime}"
                    : "Cleared reporting calculations from tabular model in {ElapsedTime}",
                stopwatch.Elapsed
                );
        }

        /// <summary>
        /// These are fixed values, so the results of this job come only from DeployedCalculations.
        /// </summary>
        public DeployToCubeNotSupportedException NotSupportedException => null;
        public IEnumerable<LocalizableString> DeployedCalculations { get; private set; }

        public IEnumerable<DeployReportingCalculationFailure> FailedDeployments => Array.Empty<DeployReportingCalculationFailure>();

        /// <summary>
        /// The explicit implementations expose this object as the user-deploy job and report null
        /// for the system and clear jobs. DeployCalculations mirrors the model flag.
        /// </summary>
        ISyncSystemReportingCalculationsJob ISyncReportingCalculationsJob.SyncSystemReportingCalculationsJob => null;
        IDeployUserReportingCalculationsJob ISyncReportingCalculationsJob.DeployUserReportingCalculationsJob => this;
        IClearUserReportingCalculationsJob ISyncReportingCalculationsJob.ClearUserReportingCalculationsJob => null;
        bool ISyncReportingCalculationsJob.DeployCalculations => this.model.DeployCalculations;
    }
}
