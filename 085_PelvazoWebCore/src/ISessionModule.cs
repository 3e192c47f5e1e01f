/*
 * Adds registrations to a container builder, using the HTTP session state it is given.
 */
using System.Web;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;

namespace Pelvazo.Web.Core
{
    public interface ISessionModule
    {
        void Configure(ContainerBuilder builder, HttpSessionStateBase session);
    }
}
