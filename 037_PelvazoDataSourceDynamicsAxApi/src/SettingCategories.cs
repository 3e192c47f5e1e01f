/*
 * Three lower-case setting category names kept as compile-time string constants.
 */
namespace Pelvazo.DataSource.DynamicsAx.Api
{
    public static class SettingCategories
    {
        public const string Service = "service";
        public const string Sql = "sql";
        public const string Companies = "companies";
    }
}
