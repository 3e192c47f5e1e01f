/*
 * Marks regression test failures. Any class that implements it already satisfies its ToString
 * member through object.ToString.
 */
namespace GarmeFen.Portal.CellSetRegressionTesting.Failures
{
	public interface IRegressionTestFailure
	{
		string ToString();
	}
}
