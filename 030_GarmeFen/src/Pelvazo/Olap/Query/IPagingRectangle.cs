/*
 * Describes a rectangular page of a result grid by start and end column and row, with flags for
 * the whole grid, an empty page and the first page, plus methods that return a widened rectangle.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Uniques;
using Pelvazo.Collections;
using Pelvazo.Mdx;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Olap.Amo;
using Pelvazo.Olap.Query.ResourceExtraction;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.XpressionGrid;
using Node = System.Collections.Generic.KeyValuePair<Pelvazo.Query.CubeModel.ICubeDefinition, Pelvazo.Serialization.SerializableUnknownType<Pelvazo.Query.QueryParts.IQueryPart>>;

namespace Pelvazo.Olap.Query 
{
	public interface IPagingRectangle
	{
		int ColumnsStart { get; }
		int ColumnsEnd { get; }
		int RowsStart { get; }
		int RowsEnd { get; }

		bool ExpandedByOne { get; }

		bool IsEntire { get; }

		bool IsNone { get; }
		
		bool IsFirstPage { get; }
		
		int Width { get; }
		
		int Height { get; }

		/// <summary>
		/// The result is the rectangle to use afterwards; this interface offers no way to change a
		/// rectangle in place.
		/// </summary>
		IPagingRectangle ExpandByOne();
		
		IPagingRectangle UnlimitedColumns();
	}
}
