/*
 * Builds the repeat-by contexts for a report pack, one per distinct combination of repeat-by
 * members. Without a repeat-by connection or sets, it yields a single NullRepeatByContext.
 * Otherwise it runs a query that puts the distinct repeat-by set on the columns axis under the
 * pack's filters and slicer. Each returned tuple becomes a RepeatByContext, and a context with an
 * empty slicer stands in when the query returns no tuples.
 */
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.ReportPacks;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public class RepeatByContextFactory : IRepeatByContextFactory
	{
		private readonly ReportPack _reportPack;
		private readonly ICellSetDiagnosticQueryEvaluator _queryEvaluator;

		public RepeatByContextFactory(ReportPack reportPack, ICellSetDiagnosticQueryEvaluator queryEvaluator)
		{
			_reportPack = reportPack;
			_queryEvaluator = queryEvaluator;
		}

		public IEnumerable<IRepeatByContext> Create()
		{
			// Either a missing connection or an empty RepeatBy set list is enough to fall back to
			// the null context.
			if (_reportPack.RepeatByConnection == null || _reportPack.RepeatBy.Sets.None())
				return NullContext();
			else
				return ContextForSlices();
		}

		private static IEnumerable<IRepeatByContext> NullContext()
		{
			yield return new NullRepeatByContext();
		}

		private IEnumerable<RepeatByContext> ContextForSlices()
		{
			// The query runs when this method is called, but the Select is deferred, so
			// RepeatByContext objects are created again each time the result is enumerated.
			// DefaultIfEmpty makes sure there is always at least one context.
			return EvaluateRepeatBySetList().Select(RepeatByContext)
				.DefaultIfEmpty(EmptySetContext());
		}

		private RepeatByContext EmptySetContext()
		{
			// The empty slicer takes the repeat-by dimensionality, so the fallback context keeps
			// the same shape as the real ones.
			return new RepeatByContext(new SetList(SlicerExtensions.EmptySlicer(_reportPack.RepeatBy.Dimensionality)), SlicingConnection);
		}

		private IEnumerable<PelvazoTuple> EvaluateRepeatBySetList()
		{
			// The query is filtered by the pass-through provider, the pack's own filters and its
			// slicer, so only members that pass them are repeated over.
			var analysis = new AnalysisQuery
			{
				ExternalFilterProviders =
				{
					new PassThroughFilterProvider(_reportPack),
					_reportPack.Filters,
					new SlicerFilterProvider(_reportPack.Slicer, () => _reportPack.Connections)
				}
			};
			analysis.Axes.Add(new Axis(AxisEnum.Columns));
			analysis.ColumnsAxis.Sets.Sets.Add(SystemTemplate.Distinct(_reportPack.RepeatBy));

			var queryDetails = new CubeQueryDetails(_reportPack);
			var resultTable = _queryEvaluator.Evaluate(analysis, analysis, PagingRectangle.Entire, new SimpleMdxGenerator(SlicingConnection), SlicingConnection, queryDetails);

			// Axes[0] is the columns axis added above, which holds the distinct repeat-by tuples.
			return resultTable.Axes[0].Tuples;
		}

		private RepeatByContext RepeatByContext(PelvazoTuple tuple)
		{
			// Each member of the tuple becomes its own set through MemberSet, and together they
			// form the context's set list.
			return new RepeatByContext(new SetList(tuple.Members.Select(MemberSet)), SlicingConnection);
		}

		private ISet MemberSet(IPelvazoMember member)
		{
			return SlicerFilterProvider.GetSlicerMember(member, _reportPack.RepeatBy).ToSet();
		}

		private ICubeConnectionInfo SlicingConnection => _reportPack.RepeatByConnection;
	}
}
