/*
 * A step that exposes its SQL statement settings in both plain and hydrated form.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface ISqlStep : IStep
    {
        IHydratedSqlStatementSettings HydratedSqlStatementSettings { get; }
        SqlStatementSettings SqlStatementSettings { get; }
    }
}
