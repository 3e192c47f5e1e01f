using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Relationship
{
    /// <summary>
    /// Exported under the short Pelvazo namespace; keep the numbers stable.
    /// </summary>
    [TypeScriptEnum("Pelvazo")]
    public enum RelationshipType
    {
        /// <summary>
        /// ForReporting is zero and so the default kind.
        /// </summary>
        ForReporting = 0,
        Flexible = 1,
        ManyToMany = 2,
        Reference = 3,
    }
}
