/*
 * Pairs a column with its profiled ColumnDataInfo, the form that a key candidate scorer takes.
 */
using NodaTime;

namespace ObmeDor.Core.Relational.Profiling
{
	
	public interface IColumnWithDataInfo
	{
		ColumnDataInfo DataInfo { get; }
		IColumn Column { get; }
	}
}
