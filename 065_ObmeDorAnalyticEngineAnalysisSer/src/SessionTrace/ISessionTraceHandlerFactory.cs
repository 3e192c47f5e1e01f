/*
 * Builds session trace handlers from session info, a Serilog logger and a cube message logger.
 * Create is the general entry point, and CreateForCubeProcess takes the same inputs for cube
 * processing.
 */
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace
{
    public interface ISessionTraceHandlerFactory
    {
        ISessionTraceHandler Create(
            AnalysisServicesSessionInfo sessionInfo,
            ILogger logger,
            ICubeMessageLogger cubeLogger
        );

        ISessionTraceHandler CreateForCubeProcess(
            AnalysisServicesSessionInfo sessionInfo,
            ILogger logger,
            ICubeMessageLogger cubeLogger
        );
    }
}
