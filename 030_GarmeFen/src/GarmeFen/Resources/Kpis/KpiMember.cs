/*
 * Holds seven compile-time string constants for KPI member names; each value is spelled exactly as
 * its field name.
 */
namespace GarmeFen.Resources.Kpis
{
    public static class KpiMember
    {
        public const string Actual = "Actual";
        public const string Target = "Target";
        public const string Previous = "Previous";
        public const string Trend = "Trend";
        public const string Anchor = "Anchor";
        public const string Variance = "Variance";
        public const string Other = "Other";
    }
}
