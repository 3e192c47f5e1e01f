/*
 * Picks the factory for a resource from a keyed index by the resource's runtime type, logs the
 * request at debug level and delegates to that factory. Both methods follow the same path and
 * differ only in passing the state pocket key on.
 */
using Autofac.AttributeExtensions;
using System;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;
using Serilog;

namespace GarmeFen.Portal.ViewStates
{
	[SingleInstance(As = new[] { typeof(IResourceViewStateFactory) })]
	internal class TypeSwitchingViewStateFactory : IResourceViewStateFactory
	{
		private readonly IIndex<Type, IResourceViewStateFactory> factoryIndex;

		private readonly ILogger logger;

		public TypeSwitchingViewStateFactory(IIndex<Type, IResourceViewStateFactory> factoryIndex, ILogger logger)
		{
			this.factoryIndex = factoryIndex;
			this.logger = logger;
		}
		public IResourceViewState Create(Resource resource, ViewStateKey viewStateKey)
		{
			// The key is the runtime type itself, so a subclass of a registered resource type
			// needs its own registration to be found.
			var factory = this.factoryIndex[resource.GetType()];
			this.logger.Debug("Creating ViewState with key {ViewStateKey} for {ResourceId} ({ResourceType})", viewStateKey, resource.Id, resource.GetType().Name);
			return factory.Create(resource, viewStateKey);
		}

		public IResourceViewState CreateForStatePocket(Resource resource, ViewStateKey viewStateKey, string statePocketKey)
		{
			var factory = this.factoryIndex[resource.GetType()];
			this.logger.Debug("Creating ViewState with key {ViewStateKey} for {ResourceId} ({ResourceType}) for statepocket", viewStateKey, resource.Id, resource.GetType().Name);
			return factory.CreateForStatePocket(resource, viewStateKey, statePocketKey);
		}
	}
}
