/*
 * Category keys for grouping data source settings: general and companies.
 */
namespace Pelvazo.DataSource.DynamicsNav.Api
{
    public static class SettingCategories
    {
        public const string General = "general";
        public const string Companies = "companies";
    }
}
