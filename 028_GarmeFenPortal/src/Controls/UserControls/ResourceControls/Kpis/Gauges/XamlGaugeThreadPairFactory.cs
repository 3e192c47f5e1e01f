using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Threading;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges;
using GarmeFen.Resources.Kpis;
using Pelvazo.Pooling;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis
{
	/// <summary>
	/// A XAML gauge with the STA thread it lives on: WPF objects can only be used on the thread
	/// that made them, so each pooled gauge keeps its own thread (running a WPF dispatcher) and
	/// every call on the gauge goes through <see cref="Invoke"/>.
	/// </summary>
	public sealed class XamlGaugeThreadPair : IDisposable
	{
		private readonly GaugeStyle gaugeStyle;
		private readonly Thread thread;
		private readonly Dispatcher dispatcher;

		public XamlGaugeThreadPair(GaugeStyle gaugeStyle)
		{
			this.gaugeStyle = gaugeStyle;
			Dispatcher started = null;
			using (var ready = new ManualResetEventSlim())
			{
				thread = new Thread(() =>
				{
					started = Dispatcher.CurrentDispatcher;
					ready.Set();
					Dispatcher.Run();
				});
				thread.SetApartmentState(ApartmentState.STA);
				thread.IsBackground = true;
				thread.Name = "XamlGauge " + gaugeStyle.Id;
				thread.Start();
				ready.Wait();
			}
			dispatcher = started;
		}

		/// <summary>The gauge, once <see cref="EnsureGaugeInitialized"/> has loaded it.</summary>
		public XamlGauge Gauge { get; private set; }

		/// <summary>Loads the style's gauge on the pair's thread the first time.</summary>
		public void EnsureGaugeInitialized()
		{
			if (Gauge == null)
				Invoke(() => Gauge = XamlGauge.LoadGaugeFromXaml(gaugeStyle));
		}

		/// <summary>Runs an operation on the gauge's thread and waits for it.</summary>
		public void Invoke(Action operation) => dispatcher.Invoke(operation);

		public void Dispose()
		{
			dispatcher.InvokeShutdown();
			thread.Join();
		}
	}

	/// <summary>
	/// Pools the gauges of each gauge style (and layout: an edited style gets a new pool), so a gauge's XAML is
	/// parsed once and then configured again for each KPI.
	/// </summary>
	public static class XamlGaugeThreadPairFactory
	{
		private static readonly ConcurrentDictionary<(Guid, string), ResourcePool<XamlGaugeThreadPair>> Pools = new ConcurrentDictionary<(Guid, string), ResourcePool<XamlGaugeThreadPair>>();

		/// <summary>
		/// Loans a gauge of the KPI's gauge style from that style's pool (made on first use with
		/// the given least and most pooled gauges); disposing the context gives it back.
		/// </summary>
		public static IPooledResourceContext<XamlGaugeThreadPair> XamlGaugeThreadPairPoolContext(IKpi kpi, int minimumPooledItems, int maximumPooledItems)
		{
			var gaugeStyle = kpi.GaugeStyle.ResourceForRead;
			var pool = Pools.GetOrAdd((gaugeStyle.Id, gaugeStyle.SerializedGaugeLayout), _ => ResourcePoolBuilder.ResourcePool<XamlGaugeThreadPair>()
				.WithMinimumPooledItems(minimumPooledItems)
				.WithMaximumPooledItems(maximumPooledItems)
				.Build(() => new XamlGaugeThreadPair(gaugeStyle), pair => true));
			return pool.GetResourceContext();
		}
	}
}
