/*
 * Fits a cell-set print design to the page in two pagination passes. It saves the design's
 * original row and column break indexes and paginates at unscaled size. It then gets a scale from
 * the page size and first-page table offset, stores it on the design, and paginates again with
 * dimensions scaled by it. Before each pass the saved breaks are put back, so both passes start
 * from the same breaks. The design object is changed in place: afterwards its Scale and
 * PaginationInfo hold the result.
 */
namespace GarmeFen.Portal.Printing.Resources.CellSets {
	using GarmeFen.Resources.CellSets;
	using GarmeFen.Resources.Printing;
	using Pelvazo.Collections;
	using Pelvazo.Exceptions;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;

	using cpc = GarmeFen.Portal.Pages.PageText;

	public class PrintDesignPageFitterTransform : IPrintDesignPageFitter {
		private readonly CellSetPrintDesign printDesign;
		private readonly Size<Pixels> pageSize;
		private readonly Pixels firstPageTableOffset;
		private readonly IPaginator paginator;
		private readonly IPrintDesignScaleCalculator scaleCalculator;
		private readonly IPivotTableDimensionsScaler dimensionsScaler;
		private readonly PivotTableDimensions unscaledDimensions;

		private const float MinimumScale = 0.1f;

		public PrintDesignPageFitterTransform(
				CellSetPrintDesign printDesign,
				Size<Pixels> pageSize,
				Pixels firstPageTableOffset,
				IPaginator paginator,
				IPrintDesignScaleCalculator scaleCalculator,
				IPivotTableDimensionsScaler dimensionsScaler,
				PivotTableDimensions unscaledDimensions) {
			this.printDesign = printDesign;
			this.pageSize = pageSize;
			this.firstPageTableOffset = firstPageTableOffset;
			this.paginator = paginator;
			this.scaleCalculator = scaleCalculator;
			this.dimensionsScaler = dimensionsScaler;
			this.unscaledDimensions = unscaledDimensions;
		}

		/// <summary>
		/// ToList makes independent copies, so restoring them later with ReplaceWith never reads
		/// from the collection being replaced.
		/// </summary>
		private IEnumerable<int> _originalRowBreaks;
		private IEnumerable<int> _originalColumnBreaks;

		public PaginationResult FitPrintDesignToPage(CancellationToken cancellationToken) {
			CopyOriginalPageBreaks();
			cancellationToken.ThrowIfCancellationRequested();
			Paginate(unscaledDimensions, cancellationToken);
			printDesign.Scale = CalculateScale();
			cancellationToken.ThrowIfCancellationRequested();
			var scaledDimensions = GetScaledDimensions();
			Paginate(scaledDimensions, cancellationToken);
			cancellationToken.ThrowIfCancellationRequested();
			return new PaginationResult {
				Dimensions = scaledDimensions
			};
		}

		private void CopyOriginalPageBreaks() {
			_originalRowBreaks = printDesign.PaginationInfo.RowBreakIndex.ToList();
			_originalColumnBreaks = printDesign.PaginationInfo.ColumnBreakIndex.ToList();
		}

		private void Paginate(PivotTableDimensions dimensions, CancellationToken cancellationToken) {
			// Puts the saved breaks back into the current PaginationInfo before the paginator
			// runs, since the previous pass replaced that object with its own result.
			printDesign.PaginationInfo.RowBreakIndex.ReplaceWith(_originalRowBreaks);
			printDesign.PaginationInfo.ColumnBreakIndex.ReplaceWith(_originalColumnBreaks);
			printDesign.PaginationInfo = paginator.Paginate(dimensions, cancellationToken);
		}

		private float CalculateScale() {
			var scale = scaleCalculator.CalculateScale(pageSize, firstPageTableOffset);
			// A scale below 0.1, such as 0.05, throws a localized error; Scale is then left
			// unassigned and the second pass never runs.
			if(scale < MinimumScale)
				throw new LocalizedException("Tried to scale beyond the minimum allowable", cpc.Error_ScaleTooSmall);
			return scale;
		}

		private PivotTableDimensions GetScaledDimensions() {
			return dimensionsScaler.Scale(unscaledDimensions, printDesign.Scale);
		}
	}
}
