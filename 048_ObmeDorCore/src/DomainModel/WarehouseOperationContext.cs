/*
 * Gives one operation lazy access to a warehouse command executor and to a published-view
 * repository built on it; neither exists until first read, and building the repository reads
 * CommandExecutor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using Autofac.Core;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel {
	[NoAutomaticRegistration]
	public class WarehouseOperationContext : IWarehouseOperationContext {
		private readonly Lazy<IWarehouseCommandExecutor> _warehouseCommandExecutor;
		private readonly Lazy<IPipelinePublishedViewRepository> _pipelinePublishedViewRepository;

		public WarehouseOperationContext(Lazy<IWarehouseCommandExecutor> warehouseCommandExecutor) {
			_warehouseCommandExecutor = warehouseCommandExecutor;
			// Going through CommandExecutor means executor resolution failures reach the
			// repository already unwrapped.
			_pipelinePublishedViewRepository = new Lazy<IPipelinePublishedViewRepository>(CreatePipelinePublishedViewRepository);
		}

		[SuppressMessage("ReSharper", "ExceptionNotDocumentedOptional")]
		public IWarehouseCommandExecutor CommandExecutor {
			get {
				try {
					return _warehouseCommandExecutor.Value;
				} catch (DependencyResolutionException ex) {
					// Rethrows the resolution error's inner exception with its original stack
					// trace, so callers see the underlying failure instead of the container
					// wrapper.
					ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
					throw; // Never hit
				}

			}
		}

		public IPipelinePublishedViewRepository PublishedViewRepository {
			get { return _pipelinePublishedViewRepository.Value; }
		}

		private IPipelinePublishedViewRepository CreatePipelinePublishedViewRepository() {
			return new PipelinePublishedViewRepository(CommandExecutor);
		}
	}
}
