/*
 * Response shapes that the resource explorer endpoints serialize for the TypeScript client.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Portal.Models.ResourceExplorer;

namespace GarmeFen.Portal.Controllers
{
    [UsedInTypeScript]
    public class ResourceExplorerIndex
    {
        public IEnumerable<ResourceExplorerNode> Favorites { get; set; }
        public IEnumerable<ResourceExplorerNode> Public { get; set; }
        public IEnumerable<ResourceExplorerNode> AllPersonalFolders { get; set; }
        public Guid PublicFolderId { get; set; }
        public Guid PersonalFoldersFolderId { get; set; }
        public Guid? PersonalFolderId { get; set; }
        public bool HasUserCreatedResources { get; set; }
    }

    /// <summary>
    /// An import reply with every member at its default means success. SessionKey accompanies
    /// OpenImport or PromptForOverwrite, and ErrorTitle with ErrorMessage describe a refusal.
    /// </summary>
    [UsedInTypeScript]
    public class ResourceExplorerImportResult
    {
        public string SessionKey { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorTitle { get; set; }
        public bool OpenImport { get; set; }
        public bool PromptForOverwrite { get; set; }
    }

    /// <summary>
    /// GetParentIds fills exactly one of these: ParentIds on success, or Error when the resource is
    /// not found.
    /// </summary>
    [UsedInTypeScript]
    public class ParentIdsResponse
    {
        [CanBeNull]
        public IEnumerable<Guid> ParentIds { get; set; }
        [CanBeNull]
        public string Error { get; set; }
    }
}
