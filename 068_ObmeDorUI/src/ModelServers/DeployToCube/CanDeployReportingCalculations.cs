/*
 * Turns a list of reporting calculations into one MDX script and hands it to the expression
 * deployer for the current cube server. The script is generated against the model resource's cube
 * connection inside a thread web context. The deployment itself runs after that context has been
 * disposed. Callers pass the full list they want deployed, and that list can be empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Query;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.ModelServers.DeployToCube
{
    public class CanDeployReportingCalculations : ICanDeployReportingCalculations
    {
        private IReadOnlyModel model;
        private IModelResource modelResource;
        private IMdxScriptGenerator mdxScriptGenerator;
        private IModelCubeConnectionInfoProvider cubeServerConnectionInfoProvider;
        private ICanDeployExpressions canDeployExpressions;
        private ICubeServerProvider cubeServerProvider;
        private IThreadWebContext threadContext;

        public CanDeployReportingCalculations(
            IReadOnlyModel model,
            IModelResource modelResource,
            IMdxScriptGenerator mdxScriptGenerator,
            IModelCubeConnectionInfoProvider cubeServerConnectionInfoProvider,
            ICanDeployExpressions canDeployExpressions,
            ICubeServerProvider cubeServerProvider,
            IThreadWebContext threadContext)
        {
            this.model = model;
            this.modelResource = modelResource;
            this.mdxScriptGenerator = mdxScriptGenerator;
            this.cubeServerConnectionInfoProvider = cubeServerConnectionInfoProvider;
            this.canDeployExpressions = canDeployExpressions;
            this.cubeServerProvider = cubeServerProvider;
            this.threadContext = threadContext;
        }

        /// <summary>
        /// A null scriptId is turned into an empty string before it reaches the deployer. As a
        /// result, callers that give no id all deploy under the same empty id.
        /// </summary>
        public void DeployCalculationsToCube(IReadOnlyList<OlapResource> reportingCalculations, string scriptId = null)
        {
            string mdx = this.GetMdx(reportingCalculations);

            this.canDeployExpressions.DeployExpressions(this.cubeServerProvider.Cube, this.model, mdx, scriptId ?? String.Empty);
        }

        private string GetMdx(IEnumerable<OlapResource> deployables)
        {
            // The connection lookup and script generation both run inside the thread context.
            // ToList copies the sequence, so a lazy query from the caller is evaluated here while
            // the context is still open.
            using(this.threadContext.Context())
            {
                ICubeConnectionInfo cubeConnectionInfo = this.cubeServerConnectionInfoProvider.GetCubeConnection(this.modelResource);
                return this.mdxScriptGenerator.GetMdx(cubeConnectionInfo, deployables.ToList());
            }
        }
    }
}
