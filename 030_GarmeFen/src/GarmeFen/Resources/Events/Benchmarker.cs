/*
 * Measures how much work the machine can do, and schedules that measurement. Benchmarker runs each
 * named test on every processor at once for one second, sums the counted iterations per test and
 * logs the totals. BenchmarkAction is the action side: its condition evaluator reports it due once
 * the configured number of minutes has passed since the artifact's last evaluation. The action
 * then starts Benchmarker in the background without waiting and stores the condition's new
 * artifact, which is what later evaluations read through Artifact.
 */
namespace GarmeFen.Resources.Events
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics;
   using System.Linq;
   using System.Threading.Tasks;
   using Autofac.AttributeExtensions;
   using GarmeFen.Core.Settings.New;
   using GarmeFen.Core.Resources.Events;
   using GarmeFen.Core.Resources;
   using GarmeFen.Core.Security;
   using Pelvazo.Cryptography;
   using Pelvazo.JsonSerialization;
   using Pelvazo.Logging;
   using Pelvazo.Threading;
   using Serilog;


   public class Benchmarker : IBackgroundAction<NullConfig>
   {
      public Benchmarker(ILogger logger)
      {
         this.logger = logger;
         _tests = new Dictionary<string, Func<IBenchmarkTest>>
         {
            {"Counting", () => new DoNothingTest()},
            {"IntegerSorting", () => new IntegerSortingTest()},
            {"StringSorting", () => new StringSortingTest()},
            {"Encryption", () => new EncryptionTest()},
            {"Serialization", () => new SerializationTest()},
         };
      }

      public Task Run(NullConfig _)
      {
         // Tests run one after another, and each key maps to the score summed over all processors.
         // Collecting garbage and waiting for finalizers first keeps leftover allocations from the
         // previous test out of this test's timing.
         var totalScores = _tests.ToDictionary(t => t.Key, t =>
         {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // Each parallel run gets a fresh test from its factory, so the runs share no data; for
            // example, 8 processors each managing 2,000 ticks give a score of 16,000.
            return Enumerable.Range(0, Environment.ProcessorCount).AsParallel().WithDegreeOfParallelism(Environment.ProcessorCount).Select(_ => PerformTest(t.Value())).Sum();
         });

         this.logger.Information("Benchmarking results {BenchmarkResult}", totalScores);

         return Task.CompletedTask;
      }

      private long PerformTest(IBenchmarkTest test)
      {
         var sw = Stopwatch.StartNew();
         long score = 0;

         // Counts Tick calls within one second of wall-clock time; the elapsed check runs on every
         // iteration, so its cost is part of each counted tick, and DoNothingTest measures that
         // cost on its own.
         while (sw.Elapsed < TimeSpan.FromSeconds(1))
         {
            test.Tick();
            score++;
         }
         return score;
      }

      private ILogger logger;
      private readonly Dictionary<string, Func<IBenchmarkTest>> _tests;
   }

   class DoNothingTest : IBenchmarkTest
   {
      public void Tick()
      {
      }
   }

   class IntegerSortingTest : IBenchmarkTest
   {
      /// <summary>
      /// For an int, GetHashCode returns the value itself, so this array holds 0 to 999.
      /// </summary>
      private readonly int[] _data = Enumerable.Range(0, 1000).Select(a => a.GetHashCode()).ToArray();

      public void Tick()
      {
         // Reversing after the sort leaves the array in descending order, so the next tick sorts
         // reversed input instead of input that is already sorted.
         Array.Sort(_data);
         Array.Reverse(_data);
      }
   }

   class StringSortingTest : IBenchmarkTest
   {
      private readonly string[] _data = Enumerable.Range(0, 1000).Select(a => a.GetHashCode().ToString()).ToArray();

      public void Tick()
      {
         Array.Sort(_data);
         Array.Reverse(_data);
      }
   }

   class EncryptionTest : IBenchmarkTest
   {
      private readonly string[] _data = Enumerable.Range(0, 1000).Select(a => a.GetHashCode().ToString()).ToArray();

      public void Tick()
      {
         // The encrypted result is discarded; only the time the call takes counts.
         _data.ToEncryptedString();
      }
   }

   class SerializationTest : IBenchmarkTest
   {
      private readonly string[] _data = Enumerable.Range(0, 1000).Select(a => a.GetHashCode().ToString()).ToArray();

      public void Tick()
      {
         _data.PelvazoToJson();
      }
   }

   [SingleInstance(As = new[] { typeof(BenchmarkAction) })]
   public class BenchmarkAction : IAction
   {
      public BenchmarkAction(BenchmarkCondition benchmarkCondition, BenchmarkArtifact benchmarkArtifact, ISystemSettingsStore settingsStore, IBackgroundRunner backgroundRunner)
      {
         this.benchmarkCondition = benchmarkCondition;
         this.benchmarkArtifact = benchmarkArtifact;
         this.settingsStore = settingsStore;
         this.backgroundRunner = backgroundRunner;
      }

      public Organization Organization => null;
      public ICondition Condition => this.benchmarkCondition;

      // When nothing is stored yet, a new artifact built with DateTime.MinValue is returned.
      public ActionArtifact Artifact => benchmarkArtifact.Value ?? new ActionArtifact(null, DateTime.MinValue);

      public IEnumerable<string> TriggerCaptions => Array.Empty<string>();

      public bool ConditionFailed { get; set; }

      public bool Disabled => false;

      public void NotifyEvaluationResults(IConditionResult conditionResult, NodaTime.IClock clock, ISystemResourceRepository resourceRepository)
      {
         if (conditionResult.IsConditionMet)
         {
            // Intentional fire and forget, we start the bench, persist the last execution result but DO NOT WAIT for the bench to complete
            this.backgroundRunner.Run<Benchmarker>(false);
            // Persisting the new artifact makes it the value that Artifact returns for the next
            // evaluation.
            this.settingsStore.ChangeSettings((ISettingWriter writer) => writer.Set(benchmarkArtifact, conditionResult.NewArtifact));
         }
      }

      public void NotifyConditionFailed(Exception exc, ISystemResourceRepository resourceRepository)
      {
      }

      public User ContextUser => InternalUsers.SystemUser;

      private readonly BenchmarkCondition benchmarkCondition;
      private readonly BenchmarkArtifact benchmarkArtifact;
      private readonly ISystemSettingsStore settingsStore;
      private readonly IBackgroundRunner backgroundRunner;
   }

   /// <summary>
   /// A condition for the benchmarker. It is evaluated by the <see cref="BenchmarkConditionEvaluator"/>,
   /// which uses the <see cref="BenchmarkInterval"/> to determine whether the benchmark should be executed.
   /// </summary>
   [SingleInstance(AsImplementedInterfaces = false)]
   public class BenchmarkCondition : ICondition
   {
      public bool CanEvaluate => true;
   }

   [SingleInstance(As = new[] { typeof(IConditionEvaluator<BenchmarkCondition>) } )]
   public class BenchmarkConditionEvaluator : IConditionEvaluator<BenchmarkCondition>
   {
      public BenchmarkConditionEvaluator(BenchmarkInterval persistenceCleanupPeriod, Pelvazo.Time.IClock clock)
      {
         this.benchmarkInterval = persistenceCleanupPeriod;
         this.clock = clock;
      }

      public IConditionResult Evaluate(BenchmarkCondition condition, ActionArtifact args)
      {
         // A missing artifact is replaced by a default one, so the subtraction below always has a
         // value.
         if (args == null)
            args = new ActionArtifact();

         // An interval of 0 turns the benchmark off: the condition is never met.
         if (this.benchmarkInterval.Value == 0)
         {
            return new ConditionResult{IsConditionMet = false};
         }

         // TotalMinutes is fractional, so with an interval of 60, 59.5 elapsed minutes gives false
         // and 90 gives true.
         var isConditionMet = (this.clock.UtcNow - args.LastEvaluated).TotalMinutes >= this.benchmarkInterval.Value;

         return new ConditionResult{IsConditionMet = isConditionMet};
      }

      private readonly BenchmarkInterval benchmarkInterval;
      private readonly Pelvazo.Time.IClock clock;
   }
}
