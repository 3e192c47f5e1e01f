/*
 * Reports upgrade progress as an int percentage plus message text.
 */
using Pelvazo.Collections;

namespace GarmeFen.Portal.Models
{
    public interface IUpgradeStatusMessage
    {
        int PercentComplete { get; }
        string Message { get; }
    }
}
