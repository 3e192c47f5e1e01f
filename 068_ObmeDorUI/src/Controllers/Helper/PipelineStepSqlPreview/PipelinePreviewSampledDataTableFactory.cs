/*
 * Builds the SampledDataTable shown for a pipeline preview, with its columns rearranged into the
 * order chosen by the columns sorter.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview
{
    [SingleInstance(As = new[] { typeof(IPipelinePreviewSampledDataTableFactory) })]
    public class PipelinePreviewSampledDataTableFactory : IPipelinePreviewSampledDataTableFactory
    {
        readonly IPreviewDownloadColumnsSorter _columnsSorter;

        public PipelinePreviewSampledDataTableFactory(IPreviewDownloadColumnsSorter columnsSorter)
        {
            _columnsSorter = columnsSorter;
        }
        
        /// <inheritdoc />
        /// <remarks>Applies kludge to place columns in same order as input table to minimise irritating column movement.</remarks>
        public SampledDataTable Create(IDataTable previewData,
                                       IReadOnlyList<IPipeline> previewedFromSample,
                                       IEnumerable<string> columnOrder)
        {
            // Each entry is a column position in previewData, and output column i is input column
            // ordinals[i].
            IReadOnlyList<int> ordinals = _columnsSorter.GetColumnsOrder(previewData.Schema, columnOrder);

            // The schema and every row are reordered with the same ordinals, so values stay under
            // their headers. With ordinals [2, 0, 1], a row (a, b, c) becomes (c, a, b).
            var orderedData = new DataTable(new DataTableSchema(ordinals.Select(o => previewData.Schema.Columns[o])),
                                            previewData.Rows.Select(r => CreateOrderedRow(ordinals, r)));

            return new SampledDataTable(orderedData, previewedFromSample);
        }

        private static IDataRow CreateOrderedRow(IReadOnlyList<int> ordinals,
                                                 IDataRow row)
        {
            // Builds a row with one value per ordinal, in ordinal order.
            return new DataRow(ordinals.Select(o => row[o]));
        }
    }
}
