/*
 * Exception whose message reports that no gateway was found, naming the pipeline by its Display
 * value.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using System;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    public class DataGatewayUnknownException : Exception
    {
        public DataGatewayUnknownException(IPipelineName pipelineName) 
            : base($"Failed to find a gateway on {pipelineName.Display} Pipeline")
        {

        }
    }
}
