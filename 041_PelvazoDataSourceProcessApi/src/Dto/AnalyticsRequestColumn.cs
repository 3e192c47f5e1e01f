/*
 * Column name plus a flag marking it as a key column.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class AnalyticsRequestColumn
    {
        public string Name { get; set; }
        public bool IsKey { get; set; }
    }
}
