/*
 * Holds the unknown member name used for Tabular models.
 */
namespace Pelvazo.Query
{
    public static class TabularConstants
    {
        public const string UnknownMember = "&";
    }
}
