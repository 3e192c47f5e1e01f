/*
 * An MVC output-cache attribute preset so responses are neither stored nor cached at any location.
 */
using System.Web.Mvc;
using System.Web.UI;

namespace Pelvazo.Web.Core
{
    public sealed class NoCacheAttribute : OutputCacheAttribute
    {
        public NoCacheAttribute()
        {
            NoStore = true;
            Location = OutputCacheLocation.None;
        }
    }
}
