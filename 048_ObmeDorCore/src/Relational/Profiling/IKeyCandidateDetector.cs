/*
 * Narrows a set of columns to those treated as possible key candidates.
 */
using System.Collections.Generic;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IKeyCandidateDetector
	{
		IEnumerable<IColumn> DetectCandidates(IEnumerable<IColumn> columns);
	}
}
