/*
 * Replaces the additional source table selection on the loader of a pipeline that reads from a
 * data source table, inside a validation run. The caller sets the table ids and the
 * all-other-tables flag, and Execute applies both at once as a single AdditionalTablesSelection.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class SetAdditionalSourceTableSelectionCommand : ICommand
    {
        private readonly IValidationRunner validationRunner;
        private readonly IPipeline<IFromDataSourceTableLoader> pipeline;

        public SetAdditionalSourceTableSelectionCommand(
            IValidationRunner validationRunner, 
            IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            this.validationRunner = validationRunner;
            this.pipeline = pipeline;
        }

        public IEnumerable<string> AdditionalSourceTableIds { get; set; }
        /// <summary>
        /// Passed into the selection next to the explicit ids; the two are not reconciled here.
        /// </summary>
        public bool AllOtherTablesSelected { get; set; }

        public void Execute()
        {
            validationRunner.RunAndValidate(UpdateSelection);
        }

        private void UpdateSelection()
        {
            // Each id string is parsed into a VirtualTableId, and ToArray finishes every parse
            // before the assignment. The whole selection object is replaced, not merged with the
            // existing one. A null id list makes Select throw ArgumentNullException.
            pipeline.Loader.AdditionalSourceTables = new AdditionalTablesSelection(AdditionalSourceTableIds.Select(VirtualTableId.Parse).ToArray(), AllOtherTablesSelected);
        }

        public void Revert()
        {
        }
    }
}
