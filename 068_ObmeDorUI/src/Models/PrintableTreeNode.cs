namespace ObmeDor.UI.Models;

/// <summary>
///     A node in a tree intended for text-based rendering.
/// </summary>
public abstract record PrintableTreeNode(int Position);
