using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    /// <summary>
    /// Summarizes a warehouse query loader's settings (written from LoaderSettingSummaryProvider's call; no file was in
    /// the tree): its SQL statement, the text and the token ids, as the SQL transform's statement is summarized.
    /// </summary>
    [SingleInstance]
    public class FromWarehouseQueryLoaderStatementSummaryProvider
    {
        private readonly SqlStatementSettingSummaryProvider _sqlStatementSettingSummaryProvider;

        public FromWarehouseQueryLoaderStatementSummaryProvider(SqlStatementSettingSummaryProvider sqlStatementSettingSummaryProvider)
        {
            _sqlStatementSettingSummaryProvider = sqlStatementSettingSummaryProvider;
        }

        public ILoaderSettingSummary SummarizeLoaderSettings(IPipeline<IFromWarehouseQueryLoader> pipeline) =>
            _sqlStatementSettingSummaryProvider.SummarizeSettings(pipeline.Loader.SqlStatement);
    }
}
