/*
 * One diagnostics package entry: a key and its string content.
 */
namespace GarmeFen.Core.Diagnostics;

public interface IDiagnosticsPackageItem
{
    string Key { get; }
    string Content { get; }
}
