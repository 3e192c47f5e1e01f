/*
 * Checks that a loader whose keys include anything beyond system columns shares at least one of
 * those keys with a virtual data supplier's staging schema. The loader comes from the validation
 * context, and the supplier, schema and system-column judge come from the constructor. Validate
 * filters the keys through the judge, then probes the schema indexer key by key.
 */
namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    using System.Collections.Generic;
    using System.Linq;
    using Pipelines.Loaders;
    using Pipelines.Results;
    using Relational;
    using Pelvazo.Collections;

    /// <summary>
    /// Fails when the loader has keys besides Pelvazo system columns and none of them appears in
    /// the data supplier's staging schema.
    /// </summary>
    internal class DataSupplierHasLoaderKeysValidationRule : IValidationRule
    {
        private readonly IVirtualDataSupplier _dataSupplier;
        private readonly IPipelineTableSchema _dataSupplierStagingSchema;
        private readonly IIsPelvazoSystemColumnJudge _isPelvazoSystemColumnJudge;

        public DataSupplierHasLoaderKeysValidationRule(
            IValidationContext validationContext,
            IVirtualDataSupplier dataSupplier,
            IPipelineTableSchema dataSupplierStagingSchema,
            IIsPelvazoSystemColumnJudge isPelvazoSystemColumnJudge)
        {
            _dataSupplier = dataSupplier;
            _dataSupplierStagingSchema = dataSupplierStagingSchema;
            _isPelvazoSystemColumnJudge = isPelvazoSystemColumnJudge;
            this.ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.SourceTableSchemaMissingKeys;

        public IValidationContext ValidationContext { get;}

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Arguments are the supplier's table name and then its data source name, in that order.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_dataSupplier.TableId.Table)
            .Add(_dataSupplier.DataSource.Name);

        public bool? Validate()
        {
            IReadOnlyList<ColumnId> keys = this.ValidationContext.Loader.Keys
                .Where(this.NotPelvazoColumn)
                .ToList();
                
            // An empty filtered list passes, so a loader with no keys or only system keys never
            // fails. Otherwise one key found in the schema is enough: with keys A and B and only B
            // in the schema, the result is true.
            return keys.None() ||
                   keys.Any(key => _dataSupplierStagingSchema[key] != null);
        }

        private bool NotPelvazoColumn(ColumnId id)
        {
            return !_isPelvazoSystemColumnJudge.IsPelvazoSystemColumn(id);
        }
    }
}
