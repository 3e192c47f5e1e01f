/*
 * Outcome of a connection test: result type plus a message.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class TestConnectionResult
    {
        public TestConnectionResultType ResultType { get; set; }
        public string Message { get; set; }
    }
}
