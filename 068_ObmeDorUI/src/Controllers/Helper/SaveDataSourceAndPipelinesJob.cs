/*
 * Job that saves or creates a configured data source, then each pipeline of the given model,
 * through a repository. The saves run inside the thread web context captured at construction. Its
 * error behavior is set to Fail.
 */
using System.Threading;

using Serilog;

using GarmeFen.Core.Persistence;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Controllers.Helper;

public class SaveDataSourceAndPipelinesJob: Job
    {
    private readonly IRepository repository;
    private readonly IConfiguredDataSource dataSource;
    private IReadOnlyModel model;
    private readonly IThreadWebContext context;

    public SaveDataSourceAndPipelinesJob(IRepository repository, IConfiguredDataSource dataSource, IReadOnlyModel model, IThreadWebContext context)
        {
        this.repository = repository;
        this.dataSource = dataSource;
        this.model = model;
        this.context = context;
        }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
        // The context is entered for the whole run and disposed after the last pipeline is saved.
        // The data source is saved before any pipeline.
        using(context.Context())
            {
            repository.SaveOrCreate(dataSource);
            model.AllPipelines.ForEach(r => repository.SaveOrCreate(r));
            }
        }
    }
