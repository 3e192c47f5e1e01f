namespace GarmeFen.Core.Resources;

/// <summary>
/// A resource that manages the tags of the resources beneath it: TagsModifier leaves a tag change
/// of its descendants to it.
/// </summary>
public interface IManageChildTags
{
}
