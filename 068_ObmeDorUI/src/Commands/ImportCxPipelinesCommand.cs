/*
 * Starts a background import of selected data source tables into a cube, using an
 * ImportCxPipelinesJobRunner. Execute packs the bound properties (cube server, table ids, cube
 * name, Lcid, the date-settings flag and the progress dispatch id) into one
 * ImportCxPipelinesConfig. It then hands that config to the modeller-view-scoped background
 * runner. The properties must be set before Execute is called.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using Pelvazo.Threading;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    internal class ImportCxPipelinesCommand : ICommand
    {
        private readonly IModellerViewScopedBackgroundRunner importCxPipelinesBackgroundRunner;
        public ImportCxPipelinesCommand(IModellerViewScopedBackgroundRunner importCxPipelinesBackgroundRunner)
        {
            this.importCxPipelinesBackgroundRunner = importCxPipelinesBackgroundRunner;
        }

        /// <summary>
        /// Passed into the config so the background job's progress can be tied to this id.
        /// </summary>
        public string ProgressDispatchId { get; set; }

        public IEnumerable<string> SelectedTableIds
        {
            get;
            set;
        }
        public System.Guid SelectedCubeServer { get; set; }
        public string SelectedCube { get; set; }
        public int Lcid { get; set; }
        public bool ImportDateSettings { get; set; }
        public void Execute()
        {
            // ToList parses every table id with VirtualTableId.Parse before the runner is called,
            // so parsing happens on the calling thread. A null SelectedTableIds makes Select throw
            // ArgumentNullException.
            ImportCxPipelinesConfig importConfig = new ImportCxPipelinesConfig(SelectedCubeServer,
                SelectedTableIds.Select(VirtualTableId.Parse).ToList(),
                SelectedCube,
                Lcid,
                ImportDateSettings, ProgressDispatchId);

            // The job runner type and the config type select which background action runs with
            // this configuration.
            importCxPipelinesBackgroundRunner.Run<ImportCxPipelinesJobRunner, ImportCxPipelinesConfig>(importConfig, true);
        }

        public void Revert()
        {

        }
    }
}
