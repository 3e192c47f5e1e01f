/*
 * Implementations apply their settings to the Web API HttpConfiguration passed in.
 */
using System.Web.Http;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core
{
    [RegisterAllImplementations]
    public interface IWebApiConfiguration
    {
        void Configure(HttpConfiguration configuration);
    }
}
