/*
 * Re-enables the injected data source by clearing its UserDisabled flag, then returns an already
 * completed task because nothing is awaited.
 */
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class EnableCurrentDataSourceCommand(DataSourceResource dataSource) : IAsyncCommand
    {
        public Task Execute()
        {
            dataSource.Data.UserDisabled = false;

            return Task.CompletedTask;
        }
    }
}
