using System.Collections.Generic;

namespace GarmeFen.Core
{
    /// <summary>
    /// An exception that carries data for the browser: the portal's error answer (028's
    /// ErrorController) passes ClientData on with the message, e.g. the id of the resource a
    /// failed import is about.
    /// </summary>
    public interface IClientDataException
    {
        Dictionary<string, string> ClientData { get; }
    }
}
