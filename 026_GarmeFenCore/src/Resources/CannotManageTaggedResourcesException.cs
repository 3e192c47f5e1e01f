using Pelvazo.Exceptions;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Thrown when a user tries to modify a tag they haven't been given access to use.
    /// </summary>
    public class CannotManageTaggedResourcesException : LocalizedException
    {
        /// <summary>
        /// Carries a fixed technical message plus a localized user-facing text.
        /// </summary>
        public CannotManageTaggedResourcesException() : base("No permission to modify tagged resources", CoreResourceText.Error_AccessDeniedToTaggedResource)
        {
        }
    }
}
