using System.Collections.Generic;

namespace Pelvazo.Exceptions
{
    /// <summary>
    /// An exception that hands the client named values beside its message (028's error answer
    /// passes ClientData on as JSON; 030's UnmappedQueryPartInReviewableResourceException gives
    /// the id of the resource the client may offer to import).
    /// </summary>
    public interface IClientDataException
    {
        Dictionary<string, string> ClientData { get; }
    }
}
