/*
 * Thrown by the backup controller when a request's bearer token is rejected.
 */
using System;

namespace ObmeDor.UI.Controllers
{
    class BackupServiceTokenValidationException : Exception
    {
        public BackupServiceTokenValidationException()
            : base("Backup service token validation failed")
        {
        }
    }
}
