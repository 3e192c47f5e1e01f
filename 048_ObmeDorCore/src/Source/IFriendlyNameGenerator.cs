/*
 * Produces a friendly name either from a name and a caption or from a source schema column.
 */
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.Source;

public interface IFriendlyNameGenerator
{
    string GetFriendlyName(string name, string caption);
    string GetFriendlyName(SourceSchemaColumn objectWithCaptionAndName);
}
