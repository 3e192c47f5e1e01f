/*
 * Carries a key candidate column together with the score assigned to it.
 */
namespace ObmeDor.Core.Relational.Profiling
{
	public interface IScoredColumn
	{
		double Score { get; }
		IColumnWithDataInfo Column { get; }
	}
}
