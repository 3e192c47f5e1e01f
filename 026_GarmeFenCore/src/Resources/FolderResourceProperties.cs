/*
 * Mutable holder for a folder resource's special-folder identifier.
 */
namespace GarmeFen.Core.Resources;

public class FolderResourceProperties
{
    public string SpecialFolderId { get; set; }
}
