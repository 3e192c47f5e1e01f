/*
 * Holds the format specifier string named Literal for use in queries.
 */
namespace ObmeDor.Core.Relational.Query
{
	public static class QueryFormatSpecifiers
	{
		public const string Literal = "l";
	}
}
