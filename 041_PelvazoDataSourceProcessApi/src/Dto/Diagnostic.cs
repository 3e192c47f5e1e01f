/*
 * One diagnostic entry as a key string and value string.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class Diagnostic
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
