/*
 * String constants naming the setting categories sql, metadata, service and companies.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public static class SettingCategories
    {
        public const string Sql = "sql";
        public const string Metadata = "metadata";
        public const string Service = "service";
        public const string Companies = "companies";
    }
}
