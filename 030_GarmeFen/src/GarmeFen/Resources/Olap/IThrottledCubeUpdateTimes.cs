/*
 * Returns last-updated times as DateTime values, one for a cube connection and one for a database
 * connection.
 */
using System;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.Olap
{
    public interface IThrottledCubeUpdateTimes
    {
        DateTime CubeUpdatedTime(ICubeConnectionInfo connection);
        DateTime DatabaseUpdatedTime(IDatabaseConnectionInfo connection);
    }
}
