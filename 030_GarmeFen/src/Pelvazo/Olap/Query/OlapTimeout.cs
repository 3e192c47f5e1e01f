namespace Pelvazo.Olap.Query
{
    using System;
    using GarmeFen.Core.Resources.DataSources;
    using GarmeFen.Resources.Query;
    using Pelvazo.Query;

    /// <summary>
    /// Helper class to check if a timeout has been hit.
    /// </summary>
    /// <remarks>In high level queries with a significant amount of
    /// query calculations the timeout is not honored and a high
    /// amount of processing can occur after the set timeout.
    /// This class allows the query calculations to periodically
    /// check for a timeout and cause an exception to occur.</remarks>
    public class OlapTimeout
    {
        private readonly DateTime _startTime;
        /// <summary>
        /// Null means no limit, so AssertOk never throws.
        /// </summary>
        private readonly TimeSpan? _limit;

        public OlapTimeout(IDatabaseConnectionInfo connection)
        {
            // Timing starts when the object is built, so it should be created right before the
            // rewriting work begins.
            _startTime = DateTime.Now;
            // A zero or negative server timeout leaves the check off. A value of 30 gives a limit
            // of 30 seconds.
            if (connection != null && connection.ServerConnectionInfo.Timeout > 0)
            {
                _limit = TimeSpan.FromSeconds(connection.ServerConnectionInfo.Timeout);
            }
        }

        public void AssertOk()
        {
            if (_limit.HasValue)
            {
                // Uses local wall-clock time, so a change to the system clock moves the elapsed
                // time as well.
                var elapsed = (DateTime.Now - _startTime);
                if (elapsed > _limit)
                {
                    throw new OlapException(@"Query modification operation timed out.", GarmeFen.Resources.Query.QueryText.Error_QueryDiagnosticsTimeout, Pelvazo.Query.QueryText.Error_Query)
                    {
                        ErrorCode = OlapErrorCode.CubeQueryTimeout
                    };
                }
            }
        }
    }
}
