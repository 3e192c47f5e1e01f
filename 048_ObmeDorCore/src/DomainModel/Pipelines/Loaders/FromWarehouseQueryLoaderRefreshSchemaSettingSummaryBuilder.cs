/*
 * Builds and holds the freshness snapshot for a warehouse query loader: the raw SQL statement plus
 * each token's id as a string, in token order. The loader records one when its query schema is set
 * and compares it with a freshly built one.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders {

    public class FromWarehouseQueryLoaderRefreshSchemaSettingSummaryBuilder {
        public FromWarehouseQueryLoaderRefreshSchemaSettingSummary BuildSummary(IFromWarehouseQueryLoader loader) {

            FromWarehouseQueryLoaderRefreshSchemaSettingSummary summary = new FromWarehouseQueryLoaderRefreshSchemaSettingSummary(
                statement: loader.SqlStatement.Statement,
                tokens: loader.SqlStatement.Tokens.Select(t => t.Id.ToString()).ToList()
            );
            return summary;
        }
    }

    public class FromWarehouseQueryLoaderRefreshSchemaSettingSummary {
        public FromWarehouseQueryLoaderRefreshSchemaSettingSummary(string statement, List<string> tokens) {
            Statement = statement;
            Tokens = tokens;
        }

        public string Statement { get; }
        public List<string> Tokens { get; }
    }
}
