using Pelvazo.Query.Connections;

namespace Pelvazo.Query
{
    /// <summary>
    /// Used by AdHoc reports to display prompts after import but before the user is permitted to view a report
    /// </summary>
    public interface IReviewable
    {
        /// <summary>
        /// Has a setter, so the prompt flag can be changed after import.
        /// </summary>
        bool PromptOnImport { get; set; }
    }
}
