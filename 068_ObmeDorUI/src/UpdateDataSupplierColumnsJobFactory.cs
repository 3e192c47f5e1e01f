/*
 * Holds the shared updaters and model and creates a new UpdateDataSupplierColumnsJob for each list
 * of pipelines it is given.
 */
using Pelvazo.Attributes;
using System. Collections. Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel. Pipelines;
using ObmeDor.Core.DomainModel.Pipelines. Jobs;
using ObmeDor.Core.DomainModel.Pipelines. Loaders;
using ObmeDor.Core.DomainModel.Pipelines. Updaters;

namespace ObmeDor.UI. Jobs
{
    internal class UpdateDataSupplierColumnsJobFactory: IUpdateDataSupplierColumnsJobFactory
    {
        [NotNull] 
        private readonly IDataSupplierMappingsUpdater _dataSupplierMappingsUpdater;

        [NotNull] 
        private readonly IReadOnlyModel _model;

        [NotNull] 
        private readonly IDataSupplierColumnsAdder _dataSupplierColumnsAdder;

        [NotNull] 
        private readonly IDataSupplierKeyColumnsUpdater _dataSupplierKeyColumnsUpdater;

        public UpdateDataSupplierColumnsJobFactory(
            [NotNull] IDataSupplierMappingsUpdater dataSupplierMappingsUpdater, 
            [NotNull] IReadOnlyModel model, 
            [NotNull] IDataSupplierColumnsAdder dataSupplierColumnsAdder, 
            [NotNull] IDataSupplierKeyColumnsUpdater dataSupplierKeyColumnsUpdater)
        {
            _dataSupplierMappingsUpdater = dataSupplierMappingsUpdater;
            _model = model;
            _dataSupplierColumnsAdder = dataSupplierColumnsAdder;
            _dataSupplierKeyColumnsUpdater = dataSupplierKeyColumnsUpdater;
        }

        /// <summary>
        /// Each call builds a new job; only the pipeline list varies between calls, and the same
        /// updater, adder and model instances are shared by every job this factory creates.
        /// </summary>
        public IUpdateDataSupplierColumnsJob CreateJob(
            IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines) => 
            new UpdateDataSupplierColumnsJob(pipelines, _dataSupplierMappingsUpdater, _model, _dataSupplierColumnsAdder, _dataSupplierKeyColumnsUpdater);
    }
}
