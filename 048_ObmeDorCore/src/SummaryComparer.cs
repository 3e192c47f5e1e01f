/*
 * Treats two summaries as equal when both are null or when their persisted JSON forms compare
 * equal.
 */
using Pelvazo.JsonSerialization;

namespace ObmeDor.Core
{
    public static class SummaryComparer
    {
        public static bool SummariesEqual<T>(T summary1, T summary2)
        {
            // For a value type T these null checks are always false, so such summaries go straight
            // to the JSON comparison.
            if(summary1 == null && summary2 == null)
                return true;
            if(summary1 == null || summary2 == null)
                return false;

            return summary1.PelvazoToPersistedJson().JsonEqual(summary2.PelvazoToPersistedJson());
        }
    }
}
