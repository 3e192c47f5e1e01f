/*
 * Exposes only the message text of a failed upgrade.
 */
using Pelvazo.Collections;

namespace GarmeFen.Portal.Models
{
    public interface IUpgradeFailedMessage
    {
        string Message { get; }
    }
}
