/*
 * Carries the described controllers; any object initializer must set Controllers because the field
 * is required.
 */
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Api
{
    public class ApiModel
    {
        public required IEnumerable<ControllerApi> Controllers;
    }
}
