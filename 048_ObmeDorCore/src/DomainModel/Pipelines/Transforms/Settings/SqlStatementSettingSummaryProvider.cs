/*
 * Summarizes a tokenized SQL statement by keeping its text as given and reducing each token to the
 * string form of its Id, in token order.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings {
    [SingleInstance]
    public class SqlStatementSettingSummaryProvider {
        public SqlStatementSettingSummary SummarizeSettings(ITokenizedSqlStatement settings) {
            var tokenSummaries = settings.Tokens.Select(t => t.Id.ToString()).ToList();
            return new SqlStatementSettingSummary(settings.Statement, tokenSummaries);
        }
    }
}
