/*
 * Deploys the model's analytics only when the deployer reports them as not yet deployed. The state
 * check and the deploy both run inside the thread web context opened by _context.Context().
 * DeploymentState keeps the state that was seen before deploying.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class DeployAnalyticsJob : Job
{
    private readonly IModelAnalyticsDeployer _modelAnalyticsDeployer;
    private readonly IThreadWebContext _context;

    public DeployAnalyticsJob(IModelAnalyticsDeployer modelAnalyticsDeployer, IThreadWebContext context)
    {
        _modelAnalyticsDeployer = modelAnalyticsDeployer;
        _context = context;
    }
    public AnalyticsDeploymentState DeploymentState { get; private set; }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
    protected override bool IsInError => DeploymentState == AnalyticsDeploymentState.AnalyticsDeployed;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        using var _ = _context.Context();
        
        // DeploymentState holds the value read here and is not read again after Deploy.
        DeploymentState = _modelAnalyticsDeployer.DeploymentState;
        if (DeploymentState == AnalyticsDeploymentState.AnalyticsNotDeployed)
            _modelAnalyticsDeployer.Deploy();            
    }
}
