/*
 * Sets the primary source table on the loader of a pipeline that reads from a data source table,
 * inside a validation run. The table id arrives as a string that may be null, and it is converted
 * to a VirtualTableId when the update runs.
 */
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UICommon.Validation;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class SetPrimarySourceTableCommand : ICommand
    {
        private readonly IValidationRunner validationRunner;
        private readonly IPipeline<IFromDataSourceTableLoader> pipeline;

        public SetPrimarySourceTableCommand(IValidationRunner validationRunner, IPipeline<IFromDataSourceTableLoader> pipeline)
        {
            this.validationRunner = validationRunner;
            this.pipeline = pipeline;
        }

        [CanBeNull]
        public string PrimarySourceTableId { get; set; }

        public void Execute()
        {
            validationRunner.RunAndValidate(UpdateSelection);
        }

        private void UpdateSelection()
        {
            // The parse goes through Safe rather than calling VirtualTableId.Parse directly,
            // because the id may be null.
            pipeline.Loader.PrimarySourceTable = PrimarySourceTableId.Safe(VirtualTableId.Parse);
        }

        public void Revert()
        {
        }
    }
}
