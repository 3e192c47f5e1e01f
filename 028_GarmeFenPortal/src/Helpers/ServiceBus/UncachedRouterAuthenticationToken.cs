/*
 * Shared router-token setting that differs from RouterAuthenticationToken only by carrying the
 * GetUncached attribute and building on the same settings store.
 */
using System.Reactive.Subjects;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core.Settings.New;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers.ServiceBus
{
    [GetUncached]
    [SingleInstance]
    public class UncachedRouterAuthenticationToken : RouterAuthenticationToken
    {
        public UncachedRouterAuthenticationToken(ISystemSettingsStore store) : base(store) { }
    }
}
