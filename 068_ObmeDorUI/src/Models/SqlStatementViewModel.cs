/*
 * Exposes a tokenized SQL statement's text and wraps each token in a pipeline reference view
 * model, which is recreated on every enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.Relational.Query;
using ObmeDor.UI.Models.Pipeline;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class SqlStatementViewModel(ITokenizedSqlStatement sqlStatement)
{
    public string Statement => sqlStatement.Statement;
    public IEnumerable<PipelineReferenceViewModel> PipelineTokens =>
        sqlStatement.Tokens.Select(t => new PipelineReferenceViewModel(t));
}
