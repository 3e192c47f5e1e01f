namespace GarmeFen.Core.Contents;

/// <summary>
/// Marks a resource that can be installed as content (its builders pick it up by type).
/// </summary>
public interface IContentProperties
{
}
