namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// How a copied or moved resource whose name clashes with a child already in the destination is settled.
    /// </summary>
    internal enum ResourceClashSettlement
    {
        Rename,
        MergeFolders,
        Skip,
        Conflict,
        Overwrite
    }

    /// <summary>
    /// The conflict resolution's rule for a name clash, shared by CopyResourceTransaction and MoveResourceTransaction:
    /// RenameRoot renames the roots and MergeAndRename everything but a folder meeting a folder; two folders are merged by
    /// every option but Abort and RenameRoot; other clashes are skipped (MergeAndSkip), put under a conflict resource
    /// (MergeWithConflicts) or overwrite the existing resource (MergeAndOverwrite, and types pasted over without a
    /// conflict).
    /// </summary>
    internal static class ResourceClash
    {
        public static ResourceClashSettlement Settle(ConflictResolution option, bool isRoot, Resource existing, Resource incoming)
        {
            var bothFolders = existing is Folder && incoming is Folder;
            if (option == ConflictResolution.RenameRoot && isRoot || option == ConflictResolution.MergeAndRename && !bothFolders)
                return ResourceClashSettlement.Rename;
            if (option != ConflictResolution.Abort && option != ConflictResolution.RenameRoot && bothFolders)
                return ResourceClashSettlement.MergeFolders;
            return option switch
            {
                ConflictResolution.MergeAndSkip => ResourceClashSettlement.Skip,
                ConflictResolution.MergeWithConflicts => ResourceClashSettlement.Conflict,
                _ => ResourceClashSettlement.Overwrite
            };
        }
    }
}
