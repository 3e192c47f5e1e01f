/*
 * Declares a single parameterless, synchronous method that updates source table columns.
 */
namespace ObmeDor.UI.Controllers.Helper
{
    public interface ISourceTableColumnsUpdater
    {
        void UpdateSourceTableColumns();
    }
}
