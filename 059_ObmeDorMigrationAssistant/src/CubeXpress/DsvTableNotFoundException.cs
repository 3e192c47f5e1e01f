/*
 * Exception carrying only a message, for a Dsv table that cannot be found.
 */
using System;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
    class DsvTableNotFoundException : Exception
    {
        public DsvTableNotFoundException(string message)
            : base(message)
        {
        }
    }
}
