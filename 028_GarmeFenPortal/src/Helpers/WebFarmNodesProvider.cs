/*
 * Reports the machine names of web farm servers recorded in the status repository. They are
 * available on demand, or as a shared observable that emits once immediately and then every 10
 * seconds on the given scheduler. Retrieval errors are logged at debug level and become an empty
 * list, so a failed query yields no nodes instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using Serilog;
using GarmeFen.Portal.Helpers.WebFarm;

namespace GarmeFen.Portal.Helpers
{
   [SingleInstance(As = new[] { typeof(IWebFarmNodesProvider) })]
   public class WebFarmNodesProvider : IWebFarmNodesProvider
   {
      internal static readonly TimeSpan KnownNodesCheckInterval = TimeSpan.FromSeconds(10);

      private IWebFarmStatusRepository _webFarmStatusRepository;
      private readonly IObservable<IEnumerable<string>> _observable;
      private ILogger _log;

      public WebFarmNodesProvider([NotNull]IWebFarmStatusRepository statusRepository, [NotNull]System.Reactive.Concurrency.IScheduler scheduler, ILogger log)
      {
         _webFarmStatusRepository = statusRepository;
         _log = log;

         // StartWith(0L) triggers a first query without waiting a full interval. Share makes all
         // subscribers use one timer, started at the first subscription and stopped after the last
         // subscriber leaves.
         _observable = System.Reactive.Linq.Observable
            .Interval(KnownNodesCheckInterval, scheduler)
            .StartWith(0L)
            .Select(_ => RetrieveKnownNodes(_webFarmStatusRepository, _log))
            .Share();
      }

      // Queries the repository afresh on each read; nothing is cached.
      public IEnumerable<string> KnownNodes => RetrieveKnownNodes(_webFarmStatusRepository, _log);

      public IObservable<IEnumerable<string>> Observe()
      {
         return _observable;
      }

      private static IEnumerable<string> RetrieveKnownNodes(IWebFarmStatusRepository webFarmStatusRepository, ILogger log)
      {
         try
         {
            // The try covers reading Servers; the projection to machine names is lazy and runs
            // only when the result is enumerated.
            return webFarmStatusRepository.Servers.Select(s => s.MachineName);
         }
         catch (Exception ex)
         {
            log.Debug(ex, "Failed to retrieve list of web farm nodes from database");
            return Array.Empty<string>();
         }
      }
   }
}
