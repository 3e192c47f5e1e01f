/*
 * Shared Polly retry policies, one blocking and one async, that retry only SqlExceptions whose
 * Number is 229.
 */
using Polly;
using System.Data.SqlClient;

namespace ObmeDor.UI.OData;

public static class ODataRetrying
{
    public static Polly.Retry.RetryPolicy Policy = Polly.Policy
                                                       .Handle<SqlException>(ex => ex.Number == 229)
                                                       .WaitAndRetry(12, attempt => TimeSpan.FromSeconds(10));

    public static Polly.Retry.AsyncRetryPolicy AsyncPolicy = Polly.Policy
                                                                  .Handle<SqlException>(ex => ex.Number == 229)
                                                                  .WaitAndRetryAsync(12, attempt => TimeSpan.FromSeconds(10));
}
