/*
 * Registers the portal's application-wide services with the dependency container: HTTP
 * configuration, time zones and clocks, scheduling, application path values, routes, SignalR
 * connections, themes, warmup and telemetry. Most entries are either instances created while
 * registering or factories marked SingleInstance. The theme manager is the exception and is looked
 * up again on each resolve. The HttpConfiguration factory depends on the ApplicationVirtualPath
 * registration below, which is resolved when the configuration is first requested.
 */
using System.Reactive.Concurrency;
using System.Web;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using System.Web.Routing;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Infrastructure;
using NodaTime;
using GarmeFen.Core.Initialization;
using GarmeFen.Portal.Helpers.Admin;
using GarmeFen.Portal.Helpers.Authentication;
using Pelvazo.Collections;
using Pelvazo.Primitives;
using Pelvazo.Reflection;
using Pelvazo.Time;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controls.TreeViews;
using Pelvazo.DependencyInjection;
using Pelvazo.Utilities;
using Clock = Pelvazo.Time.Clock;
using IClock = NodaTime.IClock;
using IDelayer = Pelvazo.Utilities.IDelayer;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Themes;
using GarmeFen.Portal;

namespace GarmeFen.Portal.Modules
{
	/// <summary>
	/// Loads the Portal module.
	/// </summary>
	public class PortalModule : Module
	{
		/// <summary>
		/// When overridden in a derived class, performs registrations
		/// with access to a <see cref="T:Pelvazo.DependencyInjection.ContainerBuilder"/>.
		/// </summary>
		protected override void Load(ContainerBuilder builder)
		{
			// The route collection is built from the application virtual path, and SingleInstance
			// keeps one configuration for the container's lifetime.
			builder.Register(c => new HttpConfiguration(new HttpRouteCollection((string)(TypedString)c.Resolve<ApplicationVirtualPath>()))).SingleInstance();

			// Two clocks are registered: NodaTime's IClock and Pelvazo.Time.IClock; the using aliases
			// keep them apart.
			builder.RegisterInstance(DateTimeZoneProviders.Tzdb).As<IDateTimeZoneProvider>();
			builder.RegisterInstance(SystemClock.Instance).As<IClock>();
			// The scheduler is created once, here at registration time, rather than on each
			// resolve.
			builder.RegisterInstance(SchedulerFactory.CreateScheduler()).As<IScheduler>();
			builder.RegisterInstance(new Delayer()).As<IDelayer>();
			builder.RegisterInstance(new Clock()).As<Pelvazo.Time.IClock>();

			// These HttpRuntime values are read when first resolved, and SingleInstance keeps that
			// first reading afterwards.
			builder.Register(c => new ApplicationAppPath(HttpRuntime.AppDomainAppPath)).As<ApplicationAppPath>().SingleInstance();
			builder.Register(c => new ApplicationVirtualPath(HttpRuntime.AppDomainAppVirtualPath)).As<ApplicationVirtualPath>().SingleInstance();
			builder.Register(c => new AppDomainAppId(HttpRuntime.AppDomainAppId)).As<AppDomainAppId>().SingleInstance();

			builder.RegisterType<NullUnauthorizedUserMessageBuilder>().As<IUnauthorizedUserMessageBuilder>();

			builder.RegisterInstance(RouteTable.Routes, true).As<RouteCollection>();

			builder.RegisterInstance(new AssemblyBuildTimeProvider()).As<IAssemblyBuildTimeProvider>();

			builder.RegisterInstance(GlobalHost.ConnectionManager).As<IConnectionManager>();

			builder.RegisterType<ResourcePopulationStrategy>().SingleInstance();

			// InstancePerDependency reads PortalThemeManager.Current on every resolve, so each
			// consumer gets whatever manager is current at that moment, under both IThemeManager
			// and its own type.
			builder.Register(c => PortalThemeManager.Current).As<IThemeManager>().AsSelf().InstancePerDependency();

			builder.RegisterType<AllOrganizationsWarmupAction>().As<ISystemWarmupAction>();

			builder.RegisterInstance(TelemetryConfiguration.Active, true).As<TelemetryConfiguration>();
		}
	}
}
