/*
 * Builds a summary of lookup settings from three pieces: one summary per lookup path part, a
 * lookup column id, and a summary of the output column. Path parts and the output column are
 * handed to their own summary providers. The lookup column id is looked up in the input schema
 * first. If the schema has no match, the id stored in the settings is used instead.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public class LookupSettingSummaryProvider
    {
        private CreatingOutputColumnSettingSummaryProvider
            _creatingOutputColumnSettingSummaryProvider;

        private LookupPathPartSettingSummaryProvider _lookupPathPartSettingSummaryProvider;

        private ILookupColumnReferenceResolver _lookupColumnReferenceResolver;

        public LookupSettingSummaryProvider(
            CreatingOutputColumnSettingSummaryProvider creatingOutputColumnSettingSummaryProvider,
            LookupPathPartSettingSummaryProvider lookupPathPartSettingSummaryProvider,
            ILookupColumnReferenceResolver lookupColumnReferenceResolver)
        {
            _creatingOutputColumnSettingSummaryProvider =
                creatingOutputColumnSettingSummaryProvider;
            _lookupPathPartSettingSummaryProvider = lookupPathPartSettingSummaryProvider;
            _lookupColumnReferenceResolver = lookupColumnReferenceResolver;
        }

        public LookupSettingSummary SummarizeSettings(
            IHydratedLookupSettings settings, 
            IPipelineTableSchema inputSchema)
        {
            // Select followed by ToList keeps the path parts in the same order as
            // settings.LookupPath, so the summary lists them in path order.
            var pathParts = settings.LookupPath.Select(pp => _lookupPathPartSettingSummaryProvider.SummarizeSettings(pp)).ToList();

            var lookupColumnId = ResolveLookupColumnId(settings, inputSchema);

            var outputColumn =
                _creatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings);

            return new LookupSettingSummary(pathParts, lookupColumnId.Value, outputColumn);
        }

        /// <summary>
        /// If the resolver finds the referenced column in the input schema, that column's id wins.
        /// If the resolver returns null, the id saved in the settings is used, so a summary is
        /// still produced when the schema lacks the column.
        /// </summary>
        private Relational.ColumnId ResolveLookupColumnId(IHydratedLookupSettings settings, IPipelineTableSchema inputSchema) {
            var resolvedColumn = _lookupColumnReferenceResolver.Resolve(inputSchema, settings);
            return resolvedColumn?.Id ?? settings.LookupColumn.ColumnId;
        }

    }
}
