/*
 * Builds a lookup from each pipeline's Guid to a warehouse-properties view model for the UI.
 * Create opens a warehouse command executor and asks the populator to read properties for every
 * pipeline in the model. Each result is wrapped with the shared display formatter. When no model
 * server can be found, each pipeline gets PipelineWarehouseProperties.Empty instead, so callers
 * still receive one entry per pipeline rather than an error.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Models.Pipeline;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;

namespace ObmeDor.UI.Models.Pipeline {
    public class AllPipelinesWarehousePropertiesViewModelFactory {
        readonly IReadOnlyModel _model;
        readonly PipelineWarehousePropertiesPopulator _pipelineWarehousePropertiesPopulator;
        readonly IDisplayValueFormatter _displayValueFormatter;
        readonly IWarehouseConnectionProvider _warehouseConnectionProvider;

        public AllPipelinesWarehousePropertiesViewModelFactory(
            IReadOnlyModel model,
            PipelineWarehousePropertiesPopulator pipelineWarehousePropertiesPopulator,
            IDisplayValueFormatter displayValueFormatter,
            IWarehouseConnectionProvider warehouseConnectionProvider) {
            _model = model;
            _pipelineWarehousePropertiesPopulator = pipelineWarehousePropertiesPopulator;
            _displayValueFormatter = displayValueFormatter;
            _warehouseConnectionProvider = warehouseConnectionProvider;
        }


        public IDictionary<Guid, PipelineWarehousePropertiesViewModel> Create(CancellationToken cancellationToken) {
            // A using block accepts a null executor and skips disposal, so the fallback path needs
            // no separate cleanup branch.
            using (var commandExecutor = GetCommandExecutor()) {
                var properties = commandExecutor is not null
                    ? ReadProperties(commandExecutor, cancellationToken)
                    : EmptyProperties();

                // The dictionary is built inside the using block, so any reading the populator
                // leaves until enumeration still runs while the executor is open.
                return properties.ToDictionarySafe(p => p.pipelineId.Value, p => CreateViewModel(p.warehouseProperties));
            }
        }

        private IWarehouseCommandExecutor GetCommandExecutor() {
            // Only a missing model server is turned into null; any other failure from the provider
            // propagates out of Create.
            try {
                return _warehouseConnectionProvider.CreateCommandExecutor();
            } catch (ModelServerNotFoundException) {
                return null;
            }
        }

        private IEnumerable<(DomainObjectId pipelineId, PipelineWarehouseProperties warehouseProperties)> ReadProperties(
                IWarehouseCommandExecutor commandExecutor,
                CancellationToken cancellationToken) {
            return _pipelineWarehousePropertiesPopulator.PopulatePipelineWarehouseProperties(_model.AllPipelines, commandExecutor, cancellationToken);
        }

        /// <summary>
        /// Keeps the same (id, properties) tuple shape as ReadProperties, so Create can treat both
        /// sources alike.
        /// </summary>
        private IEnumerable<(DomainObjectId pipelineId, PipelineWarehouseProperties warehouseProperties)> EmptyProperties() {
            return _model.AllPipelines.Select(p => (p.Id, PipelineWarehouseProperties.Empty));
        }

        private PipelineWarehousePropertiesViewModel CreateViewModel(PipelineWarehouseProperties properties) {
            return new PipelineWarehousePropertiesViewModel(properties, _displayValueFormatter);
        }
    }
}
