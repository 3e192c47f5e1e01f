/*
 * Minimal relationship summary exposing only a Name.
 */
using ObmeDor.UI.Models.Relationship;

namespace ObmeDor.UI.Models
{
    public interface IRelationshipSummaryViewModel
    {
        string Name { get; }
    }
}
