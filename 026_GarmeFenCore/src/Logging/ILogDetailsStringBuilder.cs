/*
 * Formats any number of detail objects into one log string.
 */
namespace GarmeFen.Core.Logging;

public interface ILogDetailsStringBuilder
{
    string Build(params object[] details);
}
