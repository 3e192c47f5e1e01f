/*
 * Maps each kind of unpivot column setting to its summary, with the C# overload picked by the
 * settings type. Pivot and measure settings go through the creating-output provider, pass-through
 * settings go through the updating-output provider, and each result is wrapped in the matching
 * unpivot summary type.
 */
using Autofac.AttributeExtensions;
using System;
using ObmeDor.SummaryModel;
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
	/// <summary>
	/// Autofac registers one shared instance, resolved only through the interface.
	/// </summary>
	[SingleInstance(As = new Type[] { typeof(IUnpivotColumnSettingSummaryProvider) })]
	public class UnpivotColumnSettingSummaryProvider : IUnpivotColumnSettingSummaryProvider
	{

		private CreatingOutputColumnSettingSummaryProvider _creatingOutputColumnSettingSummaryProvider;

		private UpdatingOutputColumnSettingSummaryProvider _updatingOutputColumnSettingSummaryProvider;

		public UnpivotColumnSettingSummaryProvider(CreatingOutputColumnSettingSummaryProvider creatingOutputColumnSettingSummaryProvider, UpdatingOutputColumnSettingSummaryProvider updatingOutputColumnSettingSummaryProvider)
		{
			_creatingOutputColumnSettingSummaryProvider = creatingOutputColumnSettingSummaryProvider;
			_updatingOutputColumnSettingSummaryProvider = updatingOutputColumnSettingSummaryProvider;
		}

		public UnpivotColumnSettingSummary SummarizeSettings(UnpivotColumnSettings settings)
		{
			// Built straight from the settings with no provider involved: input column id, measure
			// column id, pivot key value and measure column name, in that order.
			return new UnpivotColumnSettingSummary(settings.InputColumnId.Value, settings.MeasureColumn.ColumnId.Value, settings.PivotKeyValue.Value, settings.MeasureColumn.Name);
		}

		public UnpivotPivotColumnSettingSummary SummarizeSettings(UnpivotPivotColumnSettings settings)
		{
			return new UnpivotPivotColumnSettingSummary(_creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
		}

		public UnpivotMeasureColumnSettingSummary SummarizeSettings(UnpivotMeasureColumnSettings settings)
		{
			return new UnpivotMeasureColumnSettingSummary(_creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
		}

		public UnpivotPassThroughColumnSettingSummary SummarizeSettings(UnpivotPassThroughColumnSettings settings)
		{
			// Pass-through columns use the updating provider, unlike the pivot and measure
			// overloads above.
			return new UnpivotPassThroughColumnSettingSummary(_updatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
		}
	}
}
