/*
 * Carries the client parameter list inside the repopulate action that GetParameters returns.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controls.QueryParameters.SimpleParameters
{
    [UsedInTypeScript]
    public class UpdateParametersInfo
    {
        public IEnumerable<ClientParameter> Parameters { get; set; }
    }
}
