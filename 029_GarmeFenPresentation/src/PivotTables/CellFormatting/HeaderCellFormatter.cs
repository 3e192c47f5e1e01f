/*
 * Root of the header formatters. It holds the pivot node and the cell's horizontal and vertical
 * spans, and applies the base cell and header styles that the shown subclasses call first before
 * layering their own.
 */
using System;
using GarmeFen.Presentation.PivotTables.Styling;

namespace GarmeFen.Presentation.PivotTables.CellFormatting
{
	internal abstract class HeaderCellFormatter : IHeaderCellFormatter
	{
		private int _horizontalSpan;
		private int _verticalSpan;

		protected HeaderCellFormatter(IPivotTableNode item, int horizontalSpan, int verticalSpan)
		{
			_horizontalSpan = horizontalSpan;
			_verticalSpan = verticalSpan;
			Item = item ?? throw new ArgumentNullException("item");
		}

		protected IPivotTableNode Item
		{
			get;
		}

		public string Caption
		{
			get { return Item.Caption; }
		}

		public virtual int Indents
		{
			// The default is no indentation; a subclass can override it.
			get { return 0; }
		}

		public int HorizontalSpan
		{
			get { return _horizontalSpan; }
		}

		public int VerticalSpan
		{
			get { return _verticalSpan; }
		}


		public virtual void FormatHeader(IPivotTableFormatter pivotTableFormatter, CellStyleBuilder styleBuilder)
		{
			styleBuilder.Set(PivotTableStylesProvider.BaseCellStyle);
			styleBuilder.Set(PivotTableStylesProvider.BaseHeaderStyle);
		}
	}
}
