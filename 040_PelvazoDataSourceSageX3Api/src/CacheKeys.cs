/*
 * Holds cache key constants; nameof makes Folders equal the text "Folders".
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public static class CacheKeys
    {
        public const string Folders = nameof(Folders);
    }
}
