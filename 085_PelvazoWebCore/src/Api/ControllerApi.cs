using System.Collections.Generic;

namespace Pelvazo.Web.Core.Api
{
    /// <summary>
    /// One controller's entry in the <see cref="ApiModel"/>: the controller's name and the URL of each of its
    /// actions, as <see cref="ApiModelClientObjectBuilder"/> builds them for the page's script.
    /// </summary>
    public class ControllerApi
    {
        public string Name { get; set; }

        public IDictionary<string, string> Actions { get; set; }
    }
}
