/*
 * Builds the data table for a date-settings pipeline in two stages. First the injected reader
 * produces an initial stream table from the pipeline's loader and the model's time zone. Then a
 * stream transform created for that same loader processes the table against the given warehouse
 * timestamp. Registered per dependency as IFromDateSettingsDataProvider, so each resolution gets
 * its own instance.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Data {
    [InstancePerDependency(As = new[] { typeof(IFromDateSettingsDataProvider) })]
    public class FromDateSettingsDataProvider : IFromDateSettingsDataProvider {
        private readonly IReadOnlyModel model;
        private readonly IFromDateSettingsLoaderStreamTransformFactory streamTransformFactory;
        private readonly FromDateSettingsLoaderDataReader dataReader;

        public FromDateSettingsDataProvider(IReadOnlyModel model, IFromDateSettingsLoaderStreamTransformFactory streamTransformFactory, FromDateSettingsLoaderDataReader dataReader) {
            this.model = model;
            this.streamTransformFactory = streamTransformFactory;
            this.dataReader = dataReader;
        }

        public IStreamDataTable ReadData(IPipeline<IFromDateSettingsLoader> pipeline, WarehouseTimeStamp timestamp) {
            IStreamDataTable initialDateSettingsDataTable = dataReader.ReadData(pipeline.Loader, model.TimeZoneId);
            // A new transform is requested from the factory on every call rather than kept between
            // reads.
            IStreamDataTable dataTable = streamTransformFactory
                .CreateStreamProcessTransformForLoader(pipeline.Loader)
                .StreamProcess(initialDateSettingsDataTable, timestamp);

            return dataTable;
        }
    }
}
