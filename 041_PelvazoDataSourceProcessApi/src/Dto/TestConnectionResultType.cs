/*
 * Connection test outcomes, declared from Failed through Warning to Success.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public enum TestConnectionResultType
    {
        Failed,
        Warning,
        Success
    }
}
