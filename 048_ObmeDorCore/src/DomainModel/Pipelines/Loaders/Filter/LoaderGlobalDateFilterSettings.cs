/*
 * Per-loader date filter options: a specific date column applies only when derivation from
 * relationships is switched off.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    using ObmeDor.Core.Relational;

    public class LoaderGlobalDateFilterSettings
    {
        public ColumnId? DateColumn { get; set; }

        public bool HasSpecificDateColumn => !DeriveFromRelationships && DateColumn != null;

        public bool IsEnabled { get; set; } = true;

        public bool DeriveFromRelationships { get; set; } = true;
    }
}
