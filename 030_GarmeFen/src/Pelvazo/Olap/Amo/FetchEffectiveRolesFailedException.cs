/*
 * Wraps a failure to read roles from security annotations as an OlapException, keeping the cause
 * and adding localized text.
 */
using System;
using GarmeFen.Resources.Olap;
using Pelvazo.Query;

namespace Pelvazo.Olap.Amo
{
    public class FetchEffectiveRolesFailedException : OlapException
    {
        public FetchEffectiveRolesFailedException(Exception exception) :
            base("Failed to retrieve roles from security annotations",
                 OlapText.FetchEffectiveRolesFailed,
                 exception)
        {
        }
    }
}
