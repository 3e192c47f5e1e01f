/*
 * OLAP exception that wraps an underlying failure when the connecting user lacks rights; the same
 * localized detail text fills both message arguments after a fixed message.
 */
using System;
using GarmeFen.Resources.DataSources;
using Pelvazo.Query;

namespace GarmeFen.Resources.Olap
{
    public class InsufficientConnectingUserPermissionException : OlapException
    {
        public InsufficientConnectingUserPermissionException(Exception innerException) : base(
            "User connected to a cube doesn't have enough permission to do something",
            CubeServerText.ConnectingUserIsNotServerAdministratorDetails,
            CubeServerText.ConnectingUserIsNotServerAdministratorDetails, innerException)
        {
        }
    }
}
