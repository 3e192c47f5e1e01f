/*
 * Not the framework comparer: it rates a match with MatchConfidence instead of ordering.
 */
namespace Pelvazo.Web.Core.Models.Summaries 
{
    public interface IComparer<in TInput> 
    {
        MatchConfidence IsMatch(TInput from, TInput to);
    }
}
