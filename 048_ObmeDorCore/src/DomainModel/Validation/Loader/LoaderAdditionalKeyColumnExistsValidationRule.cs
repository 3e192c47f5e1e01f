/*
 * Checks that every loader key, apart from the column under validation, exists in the loader's
 * staging schema. Validate and MessageArguments each recompute the missing keys through
 * GetLoaderKeysMissingInInitialStep, so both see the same set. The message turns those ids into
 * display names taken from the first pipeline step's schema.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    internal class LoaderAdditionalKeyColumnExistsValidationRule : IValidationRule
    {
        public LoaderAdditionalKeyColumnExistsValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.LoaderAdditionalKeyColumnMissing;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => 
            new StringFormatArguments(ValidationContext.Column.Name.Display.Value)
                .Add(GetMissingLoaderKeys(GetLoaderKeysMissingInInitialStep()).Join(","));

        public bool? Validate()
        {
            // Without a column in the context the rule does not apply, so it returns null rather
            // than a pass or a fail.
            if (ValidationContext.Column == null)
                return null;

            return GetLoaderKeysMissingInInitialStep().None();
        }

        private IEnumerable<ColumnId> GetLoaderKeysMissingInInitialStep()
        {
            IPipelineTableSchema loaderSchema = ValidationContext.Pipeline.Loader.StagingSchema;

            // Except drops the validated column and any duplicate keys. For example, keys A, B, C
            // with column B and only A staged yields C.
            return ValidationContext.Pipeline.Loader.Keys.Except(ValidationContext.Column.Id.ToEnumerable())
                .Where(columnId => loaderSchema[columnId] == null);
        }

        private IEnumerable<string> GetMissingLoaderKeys(IEnumerable<ColumnId> missingColumnIds)
        {
            // First() throws when the pipeline has no steps.
            IPipelineTableSchema schema = ValidationContext.Pipeline.Steps.First().GetSchema();

            foreach (var missingColumnId in missingColumnIds)
            {
                IColumn missingColumn = schema[missingColumnId];
                // A key that the first step's schema also lacks is shown by its id converted
                // through TypedString instead of a display name.
                if (missingColumn != null)
                    yield return missingColumn.Name.Display.Value;
                else
                    yield return (string)(TypedString)missingColumnId;
            }
        }
    }
}
