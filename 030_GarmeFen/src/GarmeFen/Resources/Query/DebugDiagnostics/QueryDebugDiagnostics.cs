/*
 * Records debug diagnostics for a query part and renders them as text. A recorder is created
 * around a piece of work and asks the current factory whether diagnostics are enabled. If they
 * are, it fetches or creates a diagnostics info object stored in the part's extended properties,
 * starts every diagnostic when it is constructed and stops them when it is disposed. The info
 * outlives the recorder, so the diagnostics build up over repeated start/stop pairs. The factory
 * is a replaceable static that by default is disabled and supplies no diagnostics.
 */
using System.Diagnostics;
using Pelvazo.Collections;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace GarmeFen.Resources.Query.DebugDiagnostics
{
	public static class QueryDebugDiagnostics
	{
		/// <summary>
		/// Key shared by the setter and the getter for the info stored in ExtendedProperties.
		/// </summary>
		private const string DiagnosticsKey = "Diagnostics";

		internal static void SetDiagnosticInfo(this IQueryPart queryPart, QueryDebugDiagnosticsInfo info)
		{
			queryPart.ExtendedProperties[DiagnosticsKey] = info;
		}

		internal static QueryDebugDiagnosticsInfo GetProfilerInfo(this IQueryPart queryPart)
		{
			// The as-cast gives null when the entry is missing or has another type, so callers
			// treat both cases as nothing recorded.
			return queryPart.ExtendedProperties.GetOrDefault(DiagnosticsKey) as QueryDebugDiagnosticsInfo;
		}

		public static string ProfilingInfo(this IQueryPart queryPart)
		{
			var profilerInfo = queryPart.GetProfilerInfo();
			if (profilerInfo == null)
			{
				return string.Empty;
			}

			// The leading blank lines let callers append the result straight onto another message;
			// the result is empty when nothing was recorded.
			return "\n\n" + profilerInfo;
		}
	}

	[Serializable]
	public class MdxGenerationTimeDiagnostic : IQueryDebugDiagnostic
	{
		/// <summary>
		/// Holds one entry per completed start/stop pair, so a part whose MDX is generated three
		/// times keeps three timings.
		/// </summary>
		private readonly List<TimeSpan> _timings = new();

		[NonSerialized]
		private Stopwatch _stopwatch;

		public void StartDiagnostic(DiagnosticContext context)
		{
			_stopwatch = Stopwatch.StartNew();
		}

		public void StopDiagnostic(DiagnosticContext context)
		{
			// A stop with no start before it, or a second stop, does nothing because the stopwatch
			// is cleared after the first.
			if (_stopwatch != null)
			{
				_timings.Add(_stopwatch.Elapsed);
				_stopwatch.Stop();
				_stopwatch = null;
			}
		}

		public override string ToString()
		{
			// The per-run list appears only when there is more than one timing. Each value is
			// truncated before summing, so 12.7ms and 30.2ms give "MDX generated 2 times, taking
			// 42ms" followed by "[12ms, 30ms]".
			var timingSummary = _timings.Count > 1 ? "\n[" + _timings.Select(t => (int)t.TotalMilliseconds + "ms").Join(", ") + "]" : string.Empty;
			return $"MDX generated {_timings.Count} times, taking {_timings.Sum(t => (int)t.TotalMilliseconds)}ms{timingSummary}";
		}
	}

	[Serializable]
	public class MdxSizeDiagnostic : IQueryDebugDiagnostic
	{
		private int? _initialMdxSize;
		private int? _finalMdxSize;


		public void StartDiagnostic(DiagnosticContext context)
		{
			// ??= keeps the first size, so the reported growth runs from the first start to the
			// first stop and ignores later pairs.
			_initialMdxSize ??= GetMdxSize(context.DomQuery);
		}

		public void StopDiagnostic(DiagnosticContext context)
		{
			_finalMdxSize ??= GetMdxSize(context.DomQuery);
		}

		/// <summary>
		/// Size is the character length of the printed WITH and SELECT expressions; a null query
		/// counts as 0.
		/// </summary>
		private static int GetMdxSize(SelectStatement domQuery)
		{
			if (domQuery == null)
			{
				return 0;
			}

			var printer = new MdxPrinter();
			domQuery.WithExpressionList.ForEach(e => e.AcceptVisitor(printer));
			domQuery.SelectExpressionList.ForEach(e => e.AcceptVisitor(printer));
			return printer.Result.Length;
		}

		public override string ToString()
		{
			if (!_initialMdxSize.HasValue || !_finalMdxSize.HasValue)
			{
				return string.Empty;
			}

			// For example, 1200 chars at start and 1850 at stop give "Generated 650 chars of MDX";
			// the result is negative if the MDX shrank.
			return $"Generated {_finalMdxSize - _initialMdxSize} chars of MDX";
		}
	}

	internal class QueryDebugDiagnosticsRecorder : IDisposable
	{
		private readonly DiagnosticContext _context;
		private readonly QueryDebugDiagnosticsInfo _debugDiagnosticsInfo;

		/// <summary>
		/// Returns a do-nothing disposable when diagnostics are off, so callers can always wrap
		/// their work in using.
		/// </summary>
		public static IDisposable Create(IQueryPart queryPart, SelectStatement domQuery)
		{
			return QueryDebugDiagnosticsFactory.Current.DiagnosticsEnabled
				? new QueryDebugDiagnosticsRecorder(queryPart, domQuery)
				: new NullRecorder();
		}

		private QueryDebugDiagnosticsRecorder(IQueryPart queryPart, SelectStatement domQuery)
		{
			_context = new DiagnosticContext { QueryPart = queryPart, DomQuery = domQuery };
			_debugDiagnosticsInfo = GetOrCreateProfilerInfo(queryPart);
			_debugDiagnosticsInfo.StartProfiling(_context);
		}

		private static QueryDebugDiagnosticsInfo GetOrCreateProfilerInfo(IQueryPart queryPart)
		{
			var result = queryPart.GetProfilerInfo();
			if (result == null)
			{
				// Created once per query part and reused, which is why diagnostics accumulate
				// across recorders for the same part.
				result = new QueryDebugDiagnosticsInfo(QueryDebugDiagnosticsFactory.Current.CreateNewDiagnostics());
				queryPart.SetDiagnosticInfo(result);
			}

			return result;
		}

		public void Dispose()
		{
			// The flag is checked again here; if the factory is switched between Create and
			// Dispose, start and stop calls no longer pair up.
			if (QueryDebugDiagnosticsFactory.Current.DiagnosticsEnabled)
			{
				_debugDiagnosticsInfo.StopProfiling(_context);
			}

			GC.SuppressFinalize(this);
		}

		private class NullRecorder : IDisposable
		{
			public void Dispose()
			{
			}
		}
	}

	[Serializable]
	public class QueryPartCountDiagnostic : IQueryDebugDiagnostic
	{
		private int? _queryPartCount;

		public void StartDiagnostic(DiagnosticContext context)
		{
		}

		public void StopDiagnostic(DiagnosticContext context)
		{
			_queryPartCount ??= CountQueryParts(context.QueryPart);
		}

		private static int CountQueryParts(IQueryPart queryPart)
		{
			// The predicate accepts every part, so the count covers every part the recursion
			// returns.
			return queryPart.RecurseOnQuery(qp => true, null, null, null, null, out _, 0).Count;
		}

		public override string ToString()
		{
			if (_queryPartCount == null)
			{
				return string.Empty;
			}

			return $"{_queryPartCount} query parts";
		}
	}

	public class DiagnosticContext
	{
		public IQueryPart QueryPart { get; set; }

		public SelectStatement DomQuery { get; set; }
	}

	[Serializable]
	internal class QueryDebugDiagnosticsInfo
	{
		private readonly IEnumerable<IQueryDebugDiagnostic> _profilers;

		public QueryDebugDiagnosticsInfo(IEnumerable<IQueryDebugDiagnostic> diagnostics)
		{
			// Materialized so a lazy sequence from the factory is enumerated once and the same
			// instances receive both start and stop.
			_profilers = diagnostics.ToList();
		}


		public override string ToString()
		{
			// Null diagnostics are dropped, and each remaining diagnostic's text goes on its own
			// line.
			return _profilers.NotNull().Join(Environment.NewLine);
		}

		public void StartProfiling(DiagnosticContext context)
		{
			_profilers.ForEach(t => t.StartDiagnostic(context));
		}

		public void StopProfiling(DiagnosticContext context)
		{
			_profilers.ForEach(t => t.StopDiagnostic(context));
		}
	}

	[Serializable]
	public class QueryPartTypeDiagnostic : IQueryDebugDiagnostic
	{
		private string _typeName;

		public void StartDiagnostic(DiagnosticContext context)
		{
		}

		public void StopDiagnostic(DiagnosticContext context)
		{
			_typeName ??= context.QueryPart.GetType().Name;
		}

		public override string ToString()
		{
			return _typeName ?? string.Empty;
		}
	}

	public abstract class QueryDebugDiagnosticsFactory
	{
		private static QueryDebugDiagnosticsFactory _current;
		private static readonly QueryDebugDiagnosticsFactory _default = new DefaultQueryDebugDiagnosticsFactory();

		/// <summary>
		/// Override sets _current and Default clears it, falling back to the disabled default.
		/// </summary>
		public static QueryDebugDiagnosticsFactory Current => _current ?? _default;

		public abstract bool DiagnosticsEnabled { get; }


		public abstract IEnumerable<IQueryDebugDiagnostic> CreateNewDiagnostics();


		public static void Override(QueryDebugDiagnosticsFactory debugDiagnosticsFactory)
		{
			_current = debugDiagnosticsFactory;
		}

		public static void Default()
		{
			_current = null;
		}
	}

	internal class DefaultQueryDebugDiagnosticsFactory : QueryDebugDiagnosticsFactory
	{
		public override IEnumerable<IQueryDebugDiagnostic> CreateNewDiagnostics()
		{
			yield break;
		}

		public override bool DiagnosticsEnabled => false;
	}
}
