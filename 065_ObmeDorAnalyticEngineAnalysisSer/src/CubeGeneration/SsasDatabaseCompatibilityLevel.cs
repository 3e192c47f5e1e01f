/*
 * Holds 1100 as a named constant; StringStoresCompatibilityLevel carries the same value.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    internal static class SsasDatabaseCompatibilityLevel
    {
        public const int SqlServer2012 = 1100; // https://msdn.microsoft.com/en-us/library/ms174477.aspx
    }
}
