/*
 * Marks a summary as showing plain differences or conflicts.
 */
namespace Pelvazo.Web.Core.Models.Summaries.DifferenceNodes
{
    public enum DifferenceType
    {
        Diff,
        Conflict
    }
}
