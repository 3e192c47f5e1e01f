/*
 * Common AsyncJob base for both collation jobs, letting the factories return either one; it sets
 * the AlwaysContinue error behavior.
 */
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public abstract class InitializeModelCollationJob : AsyncJob
    {
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.AlwaysContinue;
    }
}
