/*
 * Takes a data source offline by looking it up in the model by id and handing it, with the
 * progress dispatch id, to the job runner. If no data source has that id, Execute returns a
 * completed task and does nothing else.
 */
using System.Linq;
using System.Threading.Tasks;

using Pelvazo.Attributes;
using ObmeDor.UI.Jobs;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Web.Core.Commands;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Commands 
{
    [UsedInTypeScript]
    public class MakeDataSourceOfflineCommand : IAsyncCommand
    {
        private readonly MakeDataSourceOfflineJobRunner makeDataSourceOfflineJobRunner;
        private readonly IReadOnlyModel model;

        public MakeDataSourceOfflineCommand(MakeDataSourceOfflineJobRunner makeDataSourceOfflineJobRunner, IReadOnlyModel model)
        {
            this.makeDataSourceOfflineJobRunner = makeDataSourceOfflineJobRunner;
            this.model = model;
        }

        public DomainObjectId DataSourceId { get; set; }

        public string ProgressDispatchId { get; set; }

        public Task Execute() 
        {
            IConfiguredDataSource? dataSource = model.DataSources.FirstOrDefault(ds => ds.Id == DataSourceId);
            if (dataSource is null)
                return Task.CompletedTask;

            MakeDataSourceOfflineConfig config = new MakeDataSourceOfflineConfig(ProgressDispatchId, dataSource);
            // The runner's task is returned rather than awaited, so its failures reach the caller
            // through it.
            return makeDataSourceOfflineJobRunner.Run(config);
        }
    }
}
