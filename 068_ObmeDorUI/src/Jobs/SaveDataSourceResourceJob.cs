/*
 * Saves or creates the configured data source in the repository as a single synchronous job step.
 * The call runs inside a context taken from the thread web context.
 */
using Serilog;
using System.Threading;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Jobs;

internal sealed class SaveDataSourceResourceJob : Job, ISaveDataSourceResourceJob, IJob
{
	private readonly IRepository repository;

	private readonly IConfiguredDataSource dataSource;

	private readonly IThreadWebContext context;

	public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

	public SaveDataSourceResourceJob(IRepository repository, IConfiguredDataSource dataSource, IThreadWebContext context)
	{
		this.repository = repository;
		this.dataSource = dataSource;
		this.context = context;
	}

	protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
	{
		// The repository call runs inside the scope that Context() returns, and the using
		// statement disposes that scope whether the save returns or throws.
		using (context.Context())
		{
			repository.SaveOrCreate(dataSource);
		}
	}
}
