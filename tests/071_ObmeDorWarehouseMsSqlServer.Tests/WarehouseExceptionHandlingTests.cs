using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using ObmeDor.Core.Warehouse;
using Serilog.Core;
using Xunit;

namespace ObmeDor.Warehouse.MsSqlServer.Tests
{
    public class WarehouseExceptionHandlingTests
    {
        /// <summary>The executor under the wrapper: every call fails with the given exception.</summary>
        private sealed class FailingExecutor : RealProxy
        {
            private readonly Exception _failure;
            public FailingExecutor(Exception failure) : base(typeof(IWarehouseCommandExecutor)) { _failure = failure; }

            public override IMessage Invoke(IMessage msg) => new ReturnMessage(_failure, (IMethodCallMessage)msg);
        }

        /// <summary>
        /// The executor is wrapped as the SQL Server warehouse factory wraps it, so a failing incremental
        /// add reaches the caller as a warehouse error, like the other incremental operations.
        /// </summary>
        [Fact]
        public void A_failing_incremental_add_reaches_the_caller_as_a_warehouse_exception()
        {
            var inner = (IWarehouseCommandExecutor)new FailingExecutor(new TimeoutException("timeout")).GetTransparentProxy();
            var executor = new WarehouseExceptionHandlingWarehouseCommandExecutor(inner, new MsSqlServerWarehouseExceptionHandlingStrategy());

            Assert.Throws<WarehouseException>(() => executor.IncrementalAdd(null, null, null, null, Logger.None, CancellationToken.None));
        }
    }
}
