/*
 * Tests a connection to an Analysis Services server by opening it through the factory and checking
 * whether it exposes any roles. The outcome becomes a success or failure action result instead of
 * an exception.
 */
using System;
using Serilog;
using ObmeDor.Core.Actions;
using ObmeDor.Core.ModelServers;
using ObmeDor.Ssas.Common;
using Microsoft.AnalysisServices.Tabular;

namespace ObmeDor.Ssas.Tabular
{
    class TabularCubeServer : ITabularCubeServer
    {
        ITabularServerConnectionFactory connectionFactory;
        ILogger logger;

        public TabularCubeServer(ITabularServerConnectionFactory connectionFactory, ILogger logger)
        {
            this.connectionFactory = connectionFactory;
            this.logger = logger;
        }

        public ActionResult TestCubeConnection(IAnalysisServicesServerConnectionInfo connectionInfo)
        {
            try
            {
                using (var server = connectionFactory.Create(connectionInfo))
                {
                    // An empty Roles collection is reported as insufficient access to create
                    // cubes.
                    if (server.Roles.Count == 0)
                    {
                        return new FailedActionResult(ModelServerConnectionText.Message_InsufficientAccessToCreateCubes);
                    }
                    return new SuccessfulActionResult(ModelServerConnectionText.Message_SufficientAccessToCreateCubes);
                }
            }
            catch (Exception e)
            {
                // Any failure, including opening the connection, is logged at Debug level and
                // returned as a failed result that carries the exception message.
                logger.Debug(e, "Error testing Tabular connection");
                return new FailedActionResult(e.Message);
            }
        }
    }
}
