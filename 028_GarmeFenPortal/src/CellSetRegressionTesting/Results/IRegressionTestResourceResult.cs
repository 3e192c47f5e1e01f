/*
 * Holds one tested resource's path and name, plus its rendered outputs as strings: two ASCII
 * forms, HTML, MDX and CSS.
 */
namespace GarmeFen.Portal.CellSetRegressionTesting.Results;

public interface IRegressionTestResourceResult
{
	string Path { get; }
	string ResourceName { get; }
	string AsciiWithUniqueNames { get; }
	string AsciiWithCaptions { get; }
	string Html { get; }
	string Mdx { get; }
	string Css { get; }
}
