/*
 * Holds cache key names; Dimensions takes its text from nameof.
 */
namespace Pelvazo.DataSource.DynamicsNav.Api
{
    public static class CacheKeys
    {
        public const string Dimensions = nameof(Dimensions);
    }
}
