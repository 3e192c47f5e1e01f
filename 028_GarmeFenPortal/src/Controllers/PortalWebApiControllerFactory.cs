/*
 * Creates Web API controllers, each in a child lifetime scope of the global container that also
 * holds the current HttpRequestMessage. Before resolving, the request context is stored in the
 * current HttpContext items under the Web API key. On success the scope is registered for disposal
 * with the request, so it lives until the request ends. On a resolution failure it is disposed at
 * once, and the error is logged and rethrown wrapped.
 */
using System;
using System.Net.Http;
using System.Web;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;
using ILifetimeScope = Pelvazo.DependencyInjection.ILifetimeScope;
using DependencyResolutionException = Autofac.Core.DependencyResolutionException;

namespace GarmeFen.Portal.Controllers
{
	[SingleInstance(As = new[] { typeof(IHttpControllerActivator) })]
	class PortalWebApiControllerFactory : IHttpControllerActivator
	{
		private readonly IContainer _globalContainer;
		private readonly ILogger _log;

		public PortalWebApiControllerFactory(IContainer globalContainer, ILogger log)
		{
			_globalContainer = globalContainer;
			_log = log;
		}

		public IHttpController Create(HttpRequestMessage request, HttpControllerDescriptor controllerDescriptor, Type controllerType)
		{
			HttpContext.Current.Items[AmbientRequestContext.WebApiRequestKey] = request.GetRequestContext();
			ILifetimeScope scope = null;
			try
			{
				scope = _globalContainer.BeginLifetimeScope(b => ConfigureRequestScope(b, request));
				var controller = (IHttpController) scope.Resolve(controllerType);
				request.RegisterForDispose(scope);
				return controller;
			}
			catch (DependencyResolutionException ex)
			{
				_log.Warning(ex, "Error trying to create controller {ControllerName}", controllerType.Name);
				scope?.Dispose();
				throw new PortalControllerFactoryResolutionException(ex.InnerException ?? ex);
			}
		}

		private static void ConfigureRequestScope(ContainerBuilder builder, HttpRequestMessage request)
		{
			// Registering the request instance lets services resolved in this scope take
			// HttpRequestMessage as a dependency.
			builder.RegisterInstance(request);
		}
	}

	public class PortalControllerFactoryResolutionException : Exception
	{
		/// <summary>
		/// Takes the inner exception's message as its own and keeps the inner exception attached.
		/// </summary>
		public PortalControllerFactoryResolutionException(Exception innerException) : base(innerException.Message, innerException) { }
	}
}
