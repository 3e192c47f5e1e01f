/*
 * Persists the model's current state by passing every pipeline, then every data source, to the
 * repository's SystemSaveOrCreate. All of this runs inside the thread web context opened by
 * _context.Context(), which closes when PerformAction returns.
 */
using System.Threading;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class SaveChangesJob : Job
{
    private readonly IReadOnlyModel _model;
    private readonly IRepository _repository;
    private readonly IThreadWebContext _context;

    public SaveChangesJob(IReadOnlyModel model, IRepository repository, IThreadWebContext context)
    {
        _model = model;
        _repository = repository;
        _context = context;
    }
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Skip;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        using var _ = _context.Context();
        _model.AllPipelines.ForEach(_repository.SystemSaveOrCreate);
        _model.DataSources.ForEach(_repository.SystemSaveOrCreate);
    }
}
