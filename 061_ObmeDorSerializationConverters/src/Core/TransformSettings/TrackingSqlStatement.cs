/*
 * Carries a SQL statement, its pipeline reference tokens and a changed flag in three get-only
 * properties set once from the primary constructor; the token list is stored as passed, not
 * copied.
 */
namespace ObmeDor.Serialization.Converters.Core.TransformSettings;

using ObmeDor.Core.DomainModel.Pipelines;

public class TrackingSqlStatement(string statement, IReadOnlyList<IPipelineReferenceState> tokens, bool statementHasChanged)
{
    public bool StatementHasChanged { get; } = statementHasChanged;

    public string Statement { get; } = statement;

    public IReadOnlyList<IPipelineReferenceState> Tokens { get; } = tokens;
}
