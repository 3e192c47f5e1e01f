/*
 * Creates MVC controllers for the portal, each resolved from its own dependency-injection lifetime
 * scope. Controller names are looked up case-insensitively in a map built once from the controller
 * descriptors. The scope is stored against its controller and released in ReleaseController.
 * Controllers without a session attribute get read-only session. On a resolution failure the scope
 * is disposed, the error is logged at a level that depends on whether session or view state was
 * missing, and it is rethrown wrapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Http.Dispatcher;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using Pelvazo.Reflection;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;
using IController = System.Web.Mvc.IController;
using ILifetimeScope = Pelvazo.DependencyInjection.ILifetimeScope;
using IViewState = Pelvazo.Web.Core.Resources.IViewState;
using DependencyResolutionException = Autofac.Core.DependencyResolutionException;

namespace GarmeFen.Portal.Controllers
{
	[InstancePerDependency(As = new[] { typeof(IControllerFactory) })]
	public class PortalControllerFactory : DefaultControllerFactory
	{
		private readonly IDictionary<string, Type> _controllerDictionary;
		private readonly IControllerScopeStore _controllerScopeStore;
		private readonly ILogger _log;
		private readonly IControllerScopeFactory _scopeFactory;
		private readonly IRequestTimeoutProvider _requestTimeoutProvider;

		public PortalControllerFactory(IControllerDescriptorProvider descriptorProvider, IControllerScopeFactory scopeFactory, IControllerScopeStore controllerScopeStore,
			IRequestTimeoutProvider requestTimeoutProvider, ILogger log)
		{
			_scopeFactory = scopeFactory;
			_controllerScopeStore = controllerScopeStore;
			_log = log;
			_requestTimeoutProvider = requestTimeoutProvider;
			// ToDictionary throws if two descriptors have names differing only in case, since this
			// comparer treats them as one key.
			_controllerDictionary = descriptorProvider.ControllerDescriptors.ToDictionary(d => d.ControllerName, d => d.ControllerType, StringComparer.OrdinalIgnoreCase);
		}

		protected override Type GetControllerType(RequestContext requestContext, string controllerName)
		{
			// Whatever type comes back is checked in GetControllerInstance, where a null or
			// non-controller type becomes a not-found error.
			return _controllerDictionary.Get(controllerName);
		}

		protected override SessionStateBehavior GetControllerSessionBehavior(RequestContext requestContext, Type controllerType)
		{
			var sessionBehavior = base.GetControllerSessionBehavior(requestContext, controllerType);
			// Default means the controller has no SessionState attribute; such controllers get
			// read-only session, while explicit Required or Disabled settings are kept.
			return sessionBehavior == SessionStateBehavior.Default
				? SessionStateBehavior.ReadOnly
				: sessionBehavior;
		}

		protected override IController GetControllerInstance(RequestContext requestContext, Type controllerType)
		{
			if (controllerType == null || !typeof(IController).IsAssignableFrom(controllerType))
			{
				_log.Warning("{Url} did not map to a controller", requestContext.HttpContext.Request.RawUrl);
				throw new NotFoundException(Pages.PageText.Error_InvalidOrganizationOrPath);
			}
			ILifetimeScope scope = null;
			try
			{
				scope = _scopeFactory.Create(controllerType, requestContext);
				var controller = (IController) scope.Resolve(controllerType);
				_controllerScopeStore.Set(controller, scope);
				DisableRequestValidation(controller);
				SetDefaultAsyncTimeout(controller);
				return controller;
			}
			catch (DependencyResolutionException ex)
			{
				// True when there is no session, no scope, no view state resolvable from the
				// scope, or a NullViewState; for resource controllers this case is logged only at
				// debug level.
				var isSessionOrViewStateNull = requestContext?.HttpContext.Session == null ||
					scope?.TryResolve(typeof (IViewState), out var viewStateObj) != true ||
					viewStateObj is NullViewState;
				// Prefers the logger from the failed scope when one exists, since the scope is
				// disposed below.
				var log = scope?.Resolve<ILogger>() ?? _log;
				if (isSessionOrViewStateNull && controllerType.HasCustomAttribute<ResourceControllerAttribute>())
				{
					log.Debug(ex, "Error trying to create a resource controller {ControllerName}. Either the session is missing or the view state cannot be created.", controllerType.Name);
				}
				else
				{
					log.Warning(ex, "Error trying to create controller {ControllerName}", controllerType.Name);
				}
				scope?.Dispose();
				// Wraps the inner exception when there is one, so the thrown message is that of
				// the underlying cause.
				throw new PortalControllerFactoryResolutionException(ex.InnerException ?? ex);
			}
		}

		private void SetDefaultAsyncTimeout(IController controller)
		{
			if (controller is Controller typedController)
				typedController.AsyncManager.Timeout = (int)_requestTimeoutProvider.ExecutionTimeout().TotalMilliseconds;
		}

		private static void DisableRequestValidation(IController controller)
		{
			if (controller is ControllerBase controllerBase)
				controllerBase.ValidateRequest = false;
		}

		public override void ReleaseController(IController controller)
		{
			if (controller == null)
				return;
			// The base call disposes the controller if it is IDisposable, before its lifetime
			// scope is released through the store.
			base.ReleaseController(controller);
			_controllerScopeStore.Release(controller);
		}
	}
}
