/*
 * Exception types that import stages throw to end an import, each tagged with an ImportErrorType.
 * The critical and noncritical subclasses differ only by their type and constructors.
 * ConflictImportException also carries the conflicting paths and whether the user may replace
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    [System.Serializable]
	public abstract class ImportException : Exception
	{
		protected ImportException(ImportErrorType type, string message)
            : base(message)
		{
			ErrorType = type;
		}

		protected ImportException(ImportErrorType type, string message, Exception innerException)
            : base(message, innerException)
		{
			ErrorType = type;
		}

		/// <summary>
		/// Only this constructor sets Title; with the other two it stays null.
		/// </summary>
		protected ImportException(ImportErrorType type, string title, string message)
            : base(message)
		{
			Title = title;
			ErrorType = type;
		}

        public string Title { get; private set; }
        public ImportErrorType ErrorType { get; private set; }
	}

    [System.Serializable]
	public class CriticalImportException : ImportException
	{
		public CriticalImportException(ImportErrorType type, string message)
            : base(type, message) { }

		public CriticalImportException(ImportErrorType type, string message, Exception innerException)
            : base(type, message, innerException) { }

		public CriticalImportException(ImportErrorType type, string title, string message)
            : base(type, title, message) { }
    }

    /// <summary>
    /// Has no constructor that takes an inner exception, unlike CriticalImportException.
    /// </summary>
    [System.Serializable]
	public class NoncriticalImportException : ImportException
	{
		public NoncriticalImportException(ImportErrorType type, string message)
            : base(type, message) { }

		public NoncriticalImportException(ImportErrorType type, string title, string message)
            : base(type, title, message) { }
    }
    [System.Serializable]
    public class ConflictImportException : ImportException
	{
        /// <summary>
        /// The error type is fixed to ResourcesExist; the caller supplies the message, the paths
        /// and the replace flag.
        /// </summary>
        public ConflictImportException(string message, IEnumerable<string> resourcePaths, bool canReplace)
            : base(ImportErrorType.ResourcesExist, message)
        {
            CanReplace = canReplace;
            ResourcePaths = resourcePaths;
        }

        public bool CanReplace { get; private set; }
        public IEnumerable<string> ResourcePaths { get; private set; }

        /// <summary>
        /// Checks each conflict against the current user's manage permission, and CanReplace is
        /// true only if every check passes. An empty conflict collection also gives true, because
        /// All over no items is true. For example, two conflicts where the user can manage only one
        /// give CanReplace false. That flag also picks the message, and the helper builds the path
        /// list from the conflicts and the destination.
        /// </summary>
        public static ConflictImportException Build(IReadOnlyCollection<ResourceProperties> conflicts, Resource destination)
        {
            bool userCanManageAllConflicts = conflicts.All(resource => SecurityService.CanManageResources(resource, User.CurrentUser));
            
            string conflictMessage = ResourcePathConflictHelper.GetResourceConflictMessage(userCanManageAllConflicts);

            IEnumerable<string> conflictPaths = ResourcePathConflictHelper.BuildImportResourceRelativePathList(conflicts, destination);

            return new ConflictImportException(conflictMessage, conflictPaths, userCanManageAllConflicts);
        }
    }
}
