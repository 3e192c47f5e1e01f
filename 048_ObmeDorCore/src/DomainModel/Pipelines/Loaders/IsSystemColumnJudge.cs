/*
 * Decides whether a column counts as a system column for a given loader by combining two checks: a
 * general one that needs only the column id, and the set of system columns the injected provider
 * reports for that loader.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = new[] { typeof(IIsSystemColumnJudge) })]
    public class IsSystemColumnJudge : IIsSystemColumnJudge
    {
        private readonly IIsPelvazoSystemColumnJudge isPelvazoSystemColumnJudge;
        private readonly ILoaderSystemColumnsProvider loaderSystemColumnsProvider;

        public IsSystemColumnJudge(IIsPelvazoSystemColumnJudge isPelvazoSystemColumnJudge, ILoaderSystemColumnsProvider loaderSystemColumnsProvider)
        {
            this.isPelvazoSystemColumnJudge = isPelvazoSystemColumnJudge;
            this.loaderSystemColumnsProvider = loaderSystemColumnsProvider;
        }

        // The loader's set is fetched only when the general check returns false, because ||
        // short-circuits.
        public bool IsSystemColumn(ColumnId columnId, ILoader loader)
        {
            return
                this.isPelvazoSystemColumnJudge.IsPelvazoSystemColumn(columnId) ||
                this.loaderSystemColumnsProvider.GetSystemColumns(loader).Contains(columnId);
        }
    }
}
