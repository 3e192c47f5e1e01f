/*
 * Turns print options into summary nodes: one Printing category holding a table with rows for page
 * size and orientation, plus a nested table of the four margins. Build is an iterator that yields
 * that single category. Its helpers run only when the result is enumerated. Each static helper
 * produces one part of the tree.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Resources.Printing;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models
{
	/// <summary>
	/// Registered as one shared instance under IPrintOptionsSummaryBuilder; it keeps no state.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IPrintOptionsSummaryBuilder) })]
	public class PrintOptionsSummaryBuilder : IPrintOptionsSummaryBuilder
	{
		public IEnumerable<ISummaryNode> Build(PrintOptions printSettings)
		{
			yield return new CategoryNode(Controls.UserControls.ResourceControls.CellSets.CellSetText.Group_Printing, new ISummaryNode[]
			{
				new TableNode(PrintDetails(printSettings))
			});
		}

		private static IEnumerable<ITableRowNode> PrintDetails(PrintOptions printSettings)
		{
			return new ITableRowNode[]
			{
				new PropertyRowNode(UserControlText.Label_PageSize, new ISummaryNode[]
				{
					PageSize(printSettings)
				}),
				Orientation(printSettings.Orientation),
				new PropertyRowNode(UserControlText.Label_Margins, new ISummaryNode[]
				{
					new TableNode(Margins(printSettings.Margins))
				})
			};
		}

		// Maps each supported page size to its display text.
		private static ISummaryNode PageSize(PrintOptions printSettings)
		{
			switch (printSettings.PageSize)
			{
				case PrintPageSize.A3:
					return new ValueNode(PrintSettingsText.PrintPageSize_A3);
				case PrintPageSize.A4:
					return new ValueNode(PrintSettingsText.PrintPageSize_A4);
				case PrintPageSize.A5:
					return new ValueNode(PrintSettingsText.PrintPageSize_A5);
				case PrintPageSize.Legal:
					return new ValueNode(PrintSettingsText.PrintPageSize_Legal);
				case PrintPageSize.Letter:
					return new ValueNode(PrintSettingsText.PrintPageSize_Letter);
				// Any page size other than the five listed throws ArgumentOutOfRangeException, so
				// a new enum member needs its own case here.
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private static ITableRowNode Orientation(PrintPageOrientation orientation)
		{
			// Only Landscape gets the landscape label; every other value shows as portrait.
			var orientationText = orientation == PrintPageOrientation.Landscape
				? UserControlText.Label_Landscape
				: UserControlText.Label_Portrait;

			return new PropertyRowNode(UserControlText.Label_Orientation,
				new ISummaryNode[]
				{
					new ValueNode(orientationText)
				});
		}

		// Iterator yielding Top, Bottom, Left and Right rows in that order, each value rendered
		// with its own ToString.
		private static IEnumerable<ITableRowNode> Margins(PrintMargins margins)
		{
			yield return new PropertyRowNode(UserControlText.StyleProperty_BorderTop, new ISummaryNode[]
			{
				new ValueNode(margins.Top.ToString())
			});

			yield return new PropertyRowNode(UserControlText.StyleProperty_BorderBottom, new ISummaryNode[]
			{
				new ValueNode(margins.Bottom.ToString())
			});

			yield return new PropertyRowNode(UserControlText.StyleProperty_BorderLeft, new ISummaryNode[]
			{
				new ValueNode(margins.Left.ToString())
			});

			yield return new PropertyRowNode(UserControlText.StyleProperty_BorderRight, new ISummaryNode[]
			{
				new ValueNode(margins.Right.ToString())
			});
		}
	}
}
