using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Filters;
using GarmeFen.Portal.Helpers.Authentication;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules;

/// <summary>
/// Registers authentication, the controller security filters and the user provider.
/// </summary>
public class SecurityModule : Module {
	protected override void Load(ContainerBuilder builder) {
		// AuthenticationMechanism can never be injected, so Autofac resolves it indirectly
		// This allows Portal subclasses to specify their own IAuthenticationMechanism provider
		builder.Register(c => c.Resolve<IAuthenticationMechanismProvider>().AuthenticationMechanism)
			.As<IAuthenticationMechanism>();

		// Security filters
		builder.RegisterType<AdministrationFilter>().As<IControllerFilter>();
		// Both filters are registered as IControllerFilter, so consumers resolving the collection
		// receive them together; registration order is the enumeration order.
		builder.RegisterType<LocalOnlyAccessFilter>().As<IControllerFilter>();

		// In this case StaticUserProvider is actually providing no information, so we don't keep a unique instance per lifetime scope
		builder.RegisterType<StaticUserProvider>().As<IUserProvider>().SingleInstance();
	}
}
