/*
 * Returns application settings as a read-only dictionary of string names to string values.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Models.Diagnostics
{
    public interface IModifiedAppSettingsProvider
    {
        IReadOnlyDictionary<string, string> Get();
    }
}
