/*
 * Turns the resources gathered by earlier pipeline stages into an upgrade report, saves it and
 * links it to the import. Go passes read views of the pipeline's resources, the import's name and
 * the branding parameters to the report builder. If the builder returns null, the stage ends and
 * nothing is saved. Otherwise the report is given its properties, created in the repository, and
 * then referenced from the import by its Id.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public class BuildImportUpgradeReport : IImportPipelineStage
    {
        private readonly IUpgradeReportBuilder _upgradeReportBuilder;
        private readonly IBrandingParameters _brandingParameters;
        private readonly IResourceRepository _resourceRepository;

        /// <summary>
        /// Only the report builder is null-checked; the branding parameters and the repository are
        /// stored as given.
        /// </summary>
        public BuildImportUpgradeReport([NotNull] IUpgradeReportBuilder upgradeReportBuilder, IBrandingParameters brandingParameters, IResourceRepository resourceRepository)
        {
            if (upgradeReportBuilder == null) throw new ArgumentNullException("upgradeReportBuilder");
            _upgradeReportBuilder = upgradeReportBuilder;
            _brandingParameters = brandingParameters;
            _resourceRepository = resourceRepository;
        }

        public void Go(IImportPipeline pipeline)
        {
            Resource upgradeReport = _upgradeReportBuilder.BuildReport(pipeline.Resources.Select(r => r.ResourceForRead), pipeline.Import.Name.Value, _brandingParameters);
            if (upgradeReport == null)
            {
                return;
            }

            SetReportProperties(upgradeReport, pipeline);

            _resourceRepository.Create(upgradeReport);

            pipeline.Import.UpgradeReportReference = new ResourceReference<Resource>(upgradeReport.Id);
        }

        /// <summary>
        /// By default places the report under the import's own parent; an override can set more
        /// properties before the report is created.
        /// </summary>
        protected virtual void SetReportProperties(Resource upgradeReport, IImportPipeline pipeline)
        {
            upgradeReport.Parent = pipeline.Import.Parent;
        }
    }
}
