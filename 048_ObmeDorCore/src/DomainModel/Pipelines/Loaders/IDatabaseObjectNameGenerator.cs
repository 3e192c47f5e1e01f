/*
 * Produces a database object name from a source schema column, or from a name and a caption.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDatabaseObjectNameGenerator
{
    IDatabaseObjectName GetDatabaseObjectName(SourceSchemaColumn objectWithCaptionAndName);
    IDatabaseObjectName GetDatabaseObjectName(string name, string caption);
}
