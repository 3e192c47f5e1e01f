using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// Pipeline loader extensions.
    /// </summary>
    public static class LoaderStateExtensions
    {
        /// <summary>
        /// Convert a pipeline loader to a .NET value.
        /// </summary>
        /// <typeparam name="T">The .NET value to convert to.</typeparam>
        /// <param name="loader">The loader to convert.</param>
        /// <param name="dataSourceTableLoader">Convert a data source table loader to a .NET value.</param>
        /// <param name="dataSourceQueryLoader">Convert a data source query loader to a .NET value.</param>
        /// <param name="dateSettingsLoader">Convert a date settings loader to a .NET value.</param>
        /// <param name="dataEntryLoader">A data entry loader to a .NET value.</param>
        /// <param name="pipelineLoader">A pipeline loader to a .NET value.</param>
        /// <param name="warehouseQueryLoader">Convert a warehouse query loader to a .NET value.</param>
        /// <returns>The .NET value.</returns>
        [Pure]
        public static T Match<T>(
            this ILoaderState loader,
            [InstantHandle]
            Func<IFromDataSourceTableLoaderState, T> dataSourceTableLoader,
            [InstantHandle]
            Func<IFromDataSourceQueryLoaderState, T> dataSourceQueryLoader,
            [InstantHandle]
            Func<IFromDateSettingsLoaderState, T> dateSettingsLoader,
            [InstantHandle]
            Func<FromDataEntryLoaderState, T> dataEntryLoader,
            [InstantHandle]
            Func<IFromPipelineLoaderState, T> pipelineLoader,
            [InstantHandle]
            Func<IFromWarehouseQueryLoaderState, T> warehouseQueryLoader)
        {
            // Arms are tried in order, so a loader implementing more than one of these interfaces
            // goes to the first match. Data entry matches the concrete class, not an interface.
            // Any other loader type, including null, throws.
            return loader switch
            {
                IFromDataSourceTableLoaderState tableLoader => dataSourceTableLoader(tableLoader),
                IFromDataSourceQueryLoaderState queryLoader => dataSourceQueryLoader(queryLoader),
                IFromDateSettingsLoaderState dateSettingsLoaderState => dateSettingsLoader(dateSettingsLoaderState),
                FromDataEntryLoaderState dataEntryLoaderState => dataEntryLoader(dataEntryLoaderState),
                IFromPipelineLoaderState pipelineLoaderState => pipelineLoader(pipelineLoaderState),
                IFromWarehouseQueryLoaderState warehouseQueryLoaderState => warehouseQueryLoader(warehouseQueryLoaderState),
                _ => throw new ArgumentOutOfRangeException(nameof(loader)),
            };
        }

        /// <summary>
        /// Perform mutating actions on a pipeline loader.
        /// </summary>
        /// <param name="loader">The loader to act on.</param>
        /// <param name="dataSourceTableLoader">Action for a data source table loader.</param>
        /// <param name="dataSourceQueryLoader">Action for a data source query loader.</param>
        /// <param name="dateSettingsLoader">Action for a date settings loader.</param>
        /// <param name="dataEntryLoader">Action for a data entry loader.</param>
        /// <param name="pipelineLoader">Action for a pipeline loader.</param>
        /// <param name="warehouseQueryLoader">Action for a warehouse query loader.</param>
        public static void Switch(
            this ILoaderState loader,
            [InstantHandle]
            Action<IFromDataSourceTableLoaderState> dataSourceTableLoader,
            [InstantHandle]
            Action<IFromDataSourceQueryLoaderState> dataSourceQueryLoader,
            [InstantHandle]
            Action<IFromDateSettingsLoaderState> dateSettingsLoader,
            [InstantHandle]
            Action<FromDataEntryLoaderState> dataEntryLoader,
            [InstantHandle]
            Action<IFromPipelineLoaderState> pipelineLoader,
            [InstantHandle]
            Action<IFromWarehouseQueryLoaderState> warehouseQueryLoader)
        {
            // Same order and fallback as Match; keep the two in step when a loader kind is added.
            switch (loader)
            {
                case IFromDataSourceTableLoaderState tableLoader:
                    dataSourceTableLoader(tableLoader);
                    break;
                case IFromDataSourceQueryLoaderState queryLoader:
                    dataSourceQueryLoader(queryLoader);
                    break;
                case IFromDateSettingsLoaderState dateSettingsLoaderState:
                    dateSettingsLoader(dateSettingsLoaderState);
                    break;
                case FromDataEntryLoaderState dataEntryLoaderState:
                    dataEntryLoader(dataEntryLoaderState);
                    break;
                case IFromPipelineLoaderState pipelineLoaderState:
                    pipelineLoader(pipelineLoaderState);
                    break;
                case IFromWarehouseQueryLoaderState warehouseQueryLoaderState:
                    warehouseQueryLoader(warehouseQueryLoaderState);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(loader));
            }
        }

        /// <summary>
        /// Convert a pipeline loader to a .NET value.
        /// </summary>
        /// <typeparam name="T">The .NET value to convert to.</typeparam>
        /// <param name="loader">The loader to convert.</param>
        /// <param name="dataSourceTableLoader">Convert a data source table loader to a .NET value.</param>
        /// <param name="dataSourceQueryLoader">Convert a data source query loader to a .NET value.</param>
        /// <returns>The .NET value.</returns>
        [Pure]
        public static T Match<T>(
            this IFromDataSourceLoaderState loader,
            [InstantHandle]
            Func<IFromDataSourceTableLoaderState, T> dataSourceTableLoader,
            [InstantHandle]
            Func<IFromDataSourceQueryLoaderState, T> dataSourceQueryLoader)
        {
            // Only the table and query kinds are handled here; any other implementation throws.
            return loader switch
            {
                IFromDataSourceTableLoaderState tableLoader => dataSourceTableLoader(tableLoader),
                IFromDataSourceQueryLoaderState queryLoader => dataSourceQueryLoader(queryLoader),
                _ => throw new ArgumentOutOfRangeException(nameof(loader)),
            };
        }
    }
}
