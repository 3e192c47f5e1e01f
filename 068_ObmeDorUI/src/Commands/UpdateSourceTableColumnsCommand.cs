/*
 * Hands the update of source table columns to the injected updater, with no validation run around
 * it; the change cannot be undone, since Revert throws NotSupportedException.
 */
using ObmeDor.UI.Controllers.Helper;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class UpdateSourceTableColumnsCommand : ICommand
    {
        private ISourceTableColumnsUpdater _sourceTableColumnsUpdater;

        public UpdateSourceTableColumnsCommand(ISourceTableColumnsUpdater sourceTableColumnsUpdater)
        {
            _sourceTableColumnsUpdater = sourceTableColumnsUpdater;
        }

        public void Execute()
        {
            _sourceTableColumnsUpdater.UpdateSourceTableColumns();
        }

        public void Revert()
        {
            throw new System.NotSupportedException();
        }
    }
}
