using System.Collections.Generic;

namespace ObmeDor.UI.Models;

/// <summary>
///     A tree of printable nodes intended for text-based rendering.
/// </summary>
public record PrintableTree(IReadOnlyList<PrintableTreeNode> RootNodes);
