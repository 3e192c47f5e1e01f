/*
 * Deep-renames every column of a pipeline's schema as one async command. The constructor stores
 * the three collaborators, and Execute passes the rename as a delegate to the validation runner
 * and returns that runner's task.
 */
using System.Linq;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands.Pipeline.Experimental
{
    [UsedInTypeScript]
    public class DeepRenameColumnsCommand : Pelvazo.Web.Core.Commands.IAsyncCommand
    {
        private IValidationRunner _validationRunner;
        private ObmeDor.Core.DomainModel.Pipelines.IPipeline _pipeline;
        private IDeepRenameColumns _deepRenameColumns;

        public DeepRenameColumnsCommand(IValidationRunner validationRunner, ObmeDor.Core.DomainModel.Pipelines.IPipeline pipeline, IDeepRenameColumns deepRenameColumns)
        {
            _validationRunner = validationRunner;
            _pipeline = pipeline;
            _deepRenameColumns = deepRenameColumns;
        }

        public Task Execute()
        {
            // The schema's column ids are read only when the runner invokes the delegate, not when
            // Execute is called. ToList fixes that id set before DeepRename starts.
            return _validationRunner.RunAndValidateAsync(() => _deepRenameColumns.DeepRename(_pipeline, _pipeline.Schema.Columns.Select(c => c.Id).ToList()));
        }
    }
}
