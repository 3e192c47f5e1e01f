/*
 * Chooses whether content lookups consider only released versions or testing versions as well.
 */
namespace Pelvazo.Web.Core.OnlineContent
{
    public enum ContentStatus
    {
        ReleasedOnly = 0,
        TestingOrReleased = 1
    }
}
