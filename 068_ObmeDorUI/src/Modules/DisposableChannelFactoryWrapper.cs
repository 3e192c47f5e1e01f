/*
 * Implements IDisposableChannelFactory by storing the delayer and logger it is given and, on each
 * OpenChannel call, building a new DisposableChannelFactory from them and returning that factory's
 * task unchanged. The attribute registers the wrapper under IDisposableChannelFactory as a single
 * instance.
 */
namespace ObmeDor.UI.Modules
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using Autofac.AttributeExtensions;

    using Serilog;

    using WampSharp.V2;

    using Pelvazo.Utilities;
    using Pelvazo.Wamp;

    [SingleInstance(As = new[] { typeof(IDisposableChannelFactory) })]
    public class DisposableChannelFactoryWrapper : IDisposableChannelFactory
    {
        private readonly IDelayer delayer;

        private readonly ILogger logger;

        public DisposableChannelFactoryWrapper(IDelayer delayer, ILogger logger)
        {
            this.delayer = delayer;
            this.logger = logger;
        }

        public Task<IDisposableChannel> OpenChannel(IWampChannel channel, TimeSpan timeout)
        {
            // A fresh factory per call means no factory state is carried between channel openings;
            // only the injected delayer and logger are shared.
            return new DisposableChannelFactory(this.delayer, this.logger).OpenChannel(channel, timeout);
        }

        public Task<IDisposableChannel> OpenChannel(
            IWampChannel channel,
            TimeSpan timeout,
            CancellationToken cancellationToken)
        {
            return new DisposableChannelFactory(this.delayer, this.logger).OpenChannel(
                channel,
                timeout,
                cancellationToken);
        }
    }
}
