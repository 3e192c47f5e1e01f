using System;

namespace Pelvazo.Query
{
    /// <summary>
    /// A connection to the cube server could not be made; userMessage is what the user is told.
    /// </summary>
    public class CubeConnectionFailedException : OlapException
    {
        public CubeConnectionFailedException(string logMessage, string userMessage, Exception inner)
            : this(logMessage, userMessage, null, inner)
        {
        }

        public CubeConnectionFailedException(string logMessage, string userMessage, string technicalMessage = null, Exception inner = null)
            : base(logMessage, technicalMessage ?? userMessage, userMessage, inner)
        {
        }
    }
}
