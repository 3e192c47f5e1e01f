/*
 * Stores a single token string; Get is marked as possibly returning null.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Helpers.Admin;

public interface IAdministrationTokenStore
{
    [CanBeNull]
    string Get();
    void Set(string token);
}
