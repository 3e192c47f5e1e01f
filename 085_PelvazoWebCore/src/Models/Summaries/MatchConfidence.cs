/*
 * Match strength from None through Candidate to Exact, in ascending value.
 */
namespace Pelvazo.Web.Core.Models.Summaries 
{
    public enum MatchConfidence
    {
        None, 
        Candidate,
        Exact
    }
}
