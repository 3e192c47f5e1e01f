/*
 * Wraps one of three WAMP or WebSocket failures that end a data source proxy session. It keeps the
 * inner exception's message and records the connection id and the optional gateway id. Those two
 * ids are later turned into a failure context for a failed pipeline task.
 */
using System.Net.WebSockets;
using WampSharp.V2.Client;
using WampSharp.V2.Core.Contracts;
using GarmeFen.Core.BackgroundTasks;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.Exceptions
{
    public class WampSessionLostException : Exception, IExceptionToFailureContext
    {
        private readonly Guid _connectionId;
        private readonly Maybe<DataGatewayId> _gatewayId;

        /// <summary>
        /// Only these three inner exception types can be wrapped. Each public constructor forwards
        /// to the private one.
        /// </summary>
        public WampSessionLostException(IDataSourceProxyConnectionInfo connectionInfo, WebSocketException inner) : this(inner, connectionInfo)
        {
        }

        public WampSessionLostException(IDataSourceProxyConnectionInfo connectionInfo, WampSessionNotEstablishedException inner) : this(inner, connectionInfo)
        {
        }

        public WampSessionLostException(IDataSourceProxyConnectionInfo connectionInfo, WampConnectionBrokenException inner) : this(inner, connectionInfo)
        {
        }

        /// <summary>
        /// The parameter order is reversed from the public constructors, which gives the private
        /// overload a signature of its own.
        /// </summary>
        private WampSessionLostException(Exception inner, IDataSourceProxyConnectionInfo connectionInfo) : base(inner.Message, inner)
        {
            _connectionId = connectionInfo.ConnectionId;
            _gatewayId = connectionInfo.DataGatewayId;
        }

        /// <summary>
        /// pipeline and originOfFailure are ignored. The gateway id is passed as the result of
        /// OrNull on the stored Maybe.
        /// </summary>
        public ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure) => new WampSessionLostExceptionFailureContext(_connectionId, _gatewayId.OrNull());
    }
}
