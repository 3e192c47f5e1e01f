/*
 * Single-instance module that adds per-session services to a builder: the session id, the session
 * object, a read-only view state repository, and the favourites repository wrapped for cross-page
 * messages.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.ViewStates;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Modules
{
    [SingleInstance(As = new Type[] { typeof(ISessionModule) })]
    public class SessionModule : ISessionModule
    {
        public void Configure(ContainerBuilder builder, System.Web.HttpSessionStateBase session)
        {
            // Wraps session.SessionID once, at configuration time, as an instance, so every
            // resolve from that builder sees this id.
            builder
                .RegisterInstance(new SessionId(session.SessionID));
            builder
                .RegisterInstance(session).As<System.Web.HttpSessionStateBase>();
            builder
                .RegisterType<ReadOnlySessionViewStateRepository>().As<IViewStateRepository>();
            // The session's other pages hear of favourite changes (SessionMessengerFavoritesRepository needs the
            // session id, so it wraps the favourites only here).
            builder
                .RegisterDecorated<Pelvazo.Web.Core.Resources.IFavoritesRepository>(typeof(Pelvazo.Web.Core.Resources.FavoritesRepository), typeof(Pelvazo.Web.Core.Resources.SessionMessengerFavoritesRepository))
                .As<Pelvazo.Web.Core.Resources.IFavoritesRepository>();
        }
    }
}
