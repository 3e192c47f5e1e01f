/*
 * Holds the named constant 1100, equal to SsasDatabaseCompatibilityLevel.SqlServer2012, so
 * comparisons against either constant give the same result.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    internal static class StringStoresCompatibilityLevel
    {
        public const int LargeStringStores = 1100; // https://msdn.microsoft.com/en-us/library/ms174477.aspx
    }
}
