/*
 * Before a model resource is deleted, this removes its data warehouse and cube. It uses a deleter
 * resolved from a child lifetime scope that holds the resource and the model module's
 * registrations. Failures are logged and swallowed unless flagged to always propagate.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using Pelvazo.Exceptions;
using ObmeDor.UI.Models;
using ObmeDor.UI.Modules;
using Serilog;

namespace ObmeDor.UI.Resources
{
	public class ModelResourceDeleteHandler : IResourceDeleteHandler<ModelResource>
	{
		private ILifetimeScope _scope;
		private ILogger _logger;

		public ModelResourceDeleteHandler(ILifetimeScope scope, ILogger logger)
		{
			_scope = scope;
			_logger = logger;
		}

		public void HandleDelete(ModelResource resource)
		{
			try
			{
				using (ILifetimeScope scope = _scope.BeginLifetimeScope((builder) => Registrations(builder, resource)))
				{
					scope.Resolve<IModelDataWarehouseDeleter>()
						.DeleteDataWarehouseAndCube(resource);
				}
			}
			catch (Exception ex)
			{
				// Exceptions flagged by AlwaysThrow propagate; any other is only logged as a
				// warning, so HandleDelete returns normally.
				if (ex.AlwaysThrow())
				{
					throw;
				}

				_logger.Warning(ex, "Failed to delete data warehouse for {ModelResource}, still deleting resource", ((Resource)resource).Name.DefaultCultureValue);
			}
		}

		private static void Registrations(ContainerBuilder builder, ModelResource model)
		{
			builder.RegisterInstance(model, false).As<Resource>().As<ModelResource>();
			builder.RegisterModule<ModelModule>();
		}
	}
}
