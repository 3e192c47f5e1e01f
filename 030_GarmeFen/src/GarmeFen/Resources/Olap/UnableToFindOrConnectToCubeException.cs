/*
 * Connection failure raised when a cube can't be found or accessed; the user-facing text is
 * formatted with the database name and query user, and it wraps the cause.
 */
using System;
using Pelvazo.Query;
using Pelvazo.Text;

namespace GarmeFen.Resources.Olap
{
    public class UnableToFindOrConnectToCubeException : CubeConnectionFailedException
    {
        public UnableToFindOrConnectToCubeException(string databaseName, string queryUser, Exception innerException)
            : base("Cube not found or insufficient access",
                OlapText.CouldNotFindOrConnectToCube.FormatWith(databaseName, queryUser),
                OlapText.CouldNotFindOrConnectToCube.FormatWith(databaseName, queryUser), innerException)
        {
        }
    }
}
