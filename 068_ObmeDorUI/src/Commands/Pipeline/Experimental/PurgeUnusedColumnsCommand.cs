/*
 * Asynchronously purges the given columns from the injected pipeline through the purge service.
 * The work is wrapped in the validation runner, so the purge and its validation happen as one
 * awaited call.
 */
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Experimental
{
    [UsedInTypeScript]
    public class PurgeUnusedColumnsCommand : IAsyncCommand
    {
        private readonly IValidationRunner _validationRunner;
        private readonly IPipeline _pipeline;
        private readonly IPurgeUnusedColumns _purgeUnusedColumns;

        public PurgeUnusedColumnsCommand(
            IValidationRunner validationRunner,
            IPipeline pipeline,
            IPurgeUnusedColumns purgeUnusedColumns)
        {
            _validationRunner = validationRunner;
            _pipeline = pipeline;
            _purgeUnusedColumns = purgeUnusedColumns;
        }

        public ColumnId[] ColumnIds { get; set; }
        public Task Execute()
        {
            // ColumnIds is read inside the lambda, so the ids purged are the ones set when the
            // runner invokes it, not a copy taken when Execute was entered.
            return _validationRunner.RunAndValidateAsync(() => _purgeUnusedColumns.Purge(_pipeline, ColumnIds));
        }
    }
}
