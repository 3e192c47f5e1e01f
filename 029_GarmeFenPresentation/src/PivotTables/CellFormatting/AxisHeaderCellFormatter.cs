/*
 * Shared base for row and column axis header formatters. It exposes flags read from the wrapped
 * pivot node and looks up the user's header style overrides. Subclasses supply the node address
 * through GetNodeAddress. HeaderStyles finds that address in the appearance settings, and
 * GetUserStyles turns the result into a style dictionary that the subclass applies last.
 */
using System;
using System.Linq;
using GarmeFen.Presentation.PivotTables.Styling;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;

namespace GarmeFen.Presentation.PivotTables.CellFormatting
{
	internal abstract class AxisHeaderCellFormatter : HeaderCellFormatter
	{
		private readonly PivotTableAppearanceSettings _pivotTableAppearance;

		protected AxisHeaderCellFormatter(PivotTableAppearanceSettings pivotTableAppearance,
			IPivotTableNode item, int horizontalSpan, int verticalSpan) : base(item, horizontalSpan, verticalSpan)
		{
			_pivotTableAppearance = pivotTableAppearance ?? throw new ArgumentNullException("pivotTableAppearance");
		}

		protected abstract NodeAddress GetNodeAddress();

		protected int MemberLevel
		{
			get { return Item.MemberLevel; }
		}

		protected bool IsLeafCell
		{
			get
			{
				// Skip(1) drops the node itself from its own pre-order walk, so a cell whose
				// remaining descendants are all spacers also counts as a leaf.
				return Item.IsLeaf || Item.PreOrder().Skip(1).All(n => n.IsSpacer);
			}
		}

		protected bool IsEdgeCell
		{
			get { return Item.IsOnEdge; }
		}

		protected bool IsAggregateCell
		{
			get { return Item.IsAggregate; }
		}

		protected bool IsSummaryCell
		{
			get { return Item.IsSummary; }
		}

		public bool IsSummaryCellStyled
		{
			get { return Item.IsSummaryCellStyled; }
		}

		public bool IsNonMeasureSummaryCell
		{
			get
			{
				if (Item.IsSummary)
				{
					// The walk includes the node itself, so a summary node that is, or contains, a
					// measure returns false.
					return Item.PreOrder().None(n => n.IsMeasure);
				}

				return false;
			}
		}


		protected PivotTableStyleDictionary GetUserStyles()
		{
			return PivotTableStylesProvider.GetStyles(HeaderStyles);
		}


		protected SerializableDictionary<StyleProperty, string> HeaderStyles
		{
			get
			{
				// A missing override for this address yields an empty dictionary, so callers never
				// receive null.
				return _pivotTableAppearance.HeaderStyles.Get(GetNodeAddress()) ?? new SerializableDictionary<StyleProperty, string>();
			}
		}
	}
}
