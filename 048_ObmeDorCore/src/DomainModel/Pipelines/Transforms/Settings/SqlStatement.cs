/*
 * Pairs SQL text with the pipeline references used as its tokens; ToArray enumerates the given
 * tokens once, so later changes to that sequence do not show.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Relational.Query;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings {
    public class SqlStatement : ITokenizedSqlStatement {
        public SqlStatement(string statement, IEnumerable<IPipelineReference> tokens) {
            Statement = statement;
            Tokens = tokens.ToArray();
        }
        
        public string Statement { get; }
        public IReadOnlyList<IPipelineReference> Tokens { get; }
    }
}
