/*
 * Stores a pipeline's keys by splitting the additional keys into two groups. The primary key and
 * the additional keys that are not data-supplier columns go to the analytics keys. Data-supplier
 * columns among the additional keys replace the pipeline's warehouse keys. After the analytics
 * keys are set, a name column that is already set on exactly one distinct column is spread to
 * every analytics key.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    [SingleInstance(As = new[] { typeof(IPipelineKeysPopulator) })]
    public class PipelineKeysPopulator : IPipelineKeysPopulator
    {
        private readonly IDataSupplierTransformSchema _dataSupplierTransformSchema;

        public PipelineKeysPopulator(IDataSupplierTransformSchema dataSupplierTransformSchema) =>
            _dataSupplierTransformSchema = dataSupplierTransformSchema;

        // primaryKey must be non-null, otherwise ArgumentNullException is thrown before anything
        // on the pipeline changes.
        public void PopulateKeys(IPipeline pipeline, [NotNull] ILocalColumnReference? primaryKey, IReadOnlyList<ILocalColumnReference> additionalKeys)
        {
            if (primaryKey == null)
            {
                throw new System.ArgumentNullException(nameof(primaryKey), "Cannot set primary key with additional keys to null");
            }
            // data supplier columns should not be in the additional keys since they are attribute columns under the hood
            var otherAdditionalKeys = additionalKeys.Where(k => !IsDataSupplierColumn(k)).ToList();
            pipeline.Analytics.SetKeys(primaryKey, otherAdditionalKeys);
            CopyNameColumnsToOtherKeys(pipeline, primaryKey.ColumnId, otherAdditionalKeys);
            // Clearing first makes the warehouse keys hold only this call's data-supplier columns
            // rather than adding to those from an earlier call.
            pipeline.ClearAdditionalWarehouseKeys();
            additionalKeys.Where(IsDataSupplierColumn).ForEach(pipeline.AddWarehouseKey);
        }

        private static void CopyNameColumnsToOtherKeys(IPipeline pipeline, ColumnId primaryKey, IEnumerable<ILocalColumnReference> additionalKeys)
        {
            var allKeys = additionalKeys.Select(c => c.ColumnId).Concat(new[] { primaryKey }).ToArray();
            // Reads the name column of each key, drops keys with none, and collapses name columns
            // that share a ColumnId.
            var alreadySetNameColumns = allKeys.Select(c => pipeline.Analytics[c].AttributeAnalytics.NameColumn).NotNull().DistinctBy(c => c.ColumnId)
                .ToArray();
            // Spreads the name column only when exactly one distinct one exists. If only key B of
            // keys A, B, C has name column N, then A and C also get N. If A has N and C has M, or
            // no key has one, nothing changes.
            if (alreadySetNameColumns.Length == 1)
            {
                foreach (var key in allKeys)
                {
                    pipeline.Analytics[key].AttributeAnalytics.NameColumn = alreadySetNameColumns.Single();
                }
            }
        }

        private bool IsDataSupplierColumn(ILocalColumnReference additionalKey) => _dataSupplierTransformSchema.IsDataSupplierColumn(additionalKey.ColumnId);
    }
}
