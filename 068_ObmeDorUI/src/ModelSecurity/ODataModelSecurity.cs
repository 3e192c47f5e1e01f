/*
 * Holds the resolved OData roles it is given and exposes that same array as an enumerable.
 */
using System.Collections.Generic;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity;

public class ODataModelSecurity : IODataModelSecurity
{
    public ODataModelSecurity(IODataResolvedModelRole[] roles)
    {
        Roles = roles;
    }

    public IEnumerable<IODataResolvedModelRole> Roles { get; }
}
