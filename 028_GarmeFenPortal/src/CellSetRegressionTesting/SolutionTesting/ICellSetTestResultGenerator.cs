/*
 * Produces a regression test result for one cell set resource. It is declared internal, so it is
 * visible only inside its assembly.
 */
using GarmeFen.Portal.CellSetRegressionTesting.Results;
using GarmeFen.Resources.CellSets;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.CellSetRegressionTesting.SolutionTesting
{
	internal interface ICellSetTestResultGenerator
	{
		IRegressionTestResourceResult GenerateResult(CellSetResource cellSetResource);
	}
}
