/*
 * Renders a printable process tree to a string, with a logger supplied.
 */
using ObmeDor.UI.Models;
using Serilog;

namespace ObmeDor.UI.Processing;

public interface ISimpleLogRenderer
{
    string RenderProcessTree(PrintableTree rootNode, ILogger logger);
}
