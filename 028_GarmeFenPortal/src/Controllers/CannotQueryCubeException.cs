/*
 * Exception for a failed cube query, pairing an English message with a localized warning.
 */
using Pelvazo.Exceptions;

namespace GarmeFen.Portal.Controllers
{
    public class CannotQueryCubeException : LocalizedException
    {
        public CannotQueryCubeException()
            : base("Unable to query cube", Client.DimensionTree.DimensionTreeText.Warning_UnableToQueryCube)
        {
        }
    }
}
