/*
 * Pings a host asynchronously and exposes the single resulting IPStatus as an observable. Failures
 * are logged at debug level and reported as IPStatus.Unknown rather than as an error.
 */
using System;
using System.Net.NetworkInformation;
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using Serilog;

namespace GarmeFen.Portal.Helpers
{
   [SingleInstance(As = new[] { typeof(IPinger) })]
   internal class Pinger : IPinger
   {
      private readonly ILogger _logger;

      public Pinger([NotNull]ILogger log)
      {
         _logger = log;
      }

      public IObservable<IPStatus> Ping(string hostNameOrAddress)
      {
         // PingTask starts running as soon as Ping is called. Subscribers then receive its single
         // result.
         return System.Reactive.Threading.Tasks.TaskObservableExtensions.ToObservable(PingTask(hostNameOrAddress));
      }

      private async System.Threading.Tasks.Task<IPStatus> PingTask(string hostNameOrAddress)
      {
         // The Ping instance is disposed once the reply or the exception has been handled.
         using (var ping = new Ping())
         {
            try
            {
               var pingReply = await ping.SendPingAsync(hostNameOrAddress);
               _logger.Debug("Pinged {RemoteMachine} and got {PingStatus} in {RoundTripTime}ms", hostNameOrAddress, pingReply.Status, pingReply.RoundtripTime);
               return pingReply.Status;
            }
            catch (Exception ex)
            {
               _logger.Debug(ex, "Error pinging {RemoteMachine}", hostNameOrAddress);
               // Any exception, such as a host name that cannot be resolved, maps to Unknown, so
               // subscribers never get OnError.
               return IPStatus.Unknown;
            }
         }
      }
   }
}
