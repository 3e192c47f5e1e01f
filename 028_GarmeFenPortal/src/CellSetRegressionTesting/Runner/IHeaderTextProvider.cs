/*
 * Turns a cube member into the caption text used for a header.
 */
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Portal.CellSetRegressionTesting.Runner;

public interface IHeaderTextProvider
{
	string GetCaption(IPelvazoMember member);
}
