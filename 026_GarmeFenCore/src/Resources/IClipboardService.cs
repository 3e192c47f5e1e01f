/*
 * Clipboard operations on resources by id for a User: Ensure checks for cut and copy, Paste into a
 * destination with a PasteOperation and an optional ConflictResolution, and filtering a
 * DisconnectedResourceSet down to resources valid for a destination.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
	public interface IClipboardService
	{
		void EnsureCanCut(IReadOnlyCollection<Guid> resourceIds, User user);
		void EnsureCanCopy(IReadOnlyCollection<Guid> resourceIds, User user);

		PasteResult Paste(Resource destination, IReadOnlyCollection<Guid> resourceIds, PasteOperation operation, User user,
			ConflictResolution? conflictResolution);

		IReadOnlyCollection<Resource> ExcludeInvalidResourcesForDestination(Resource destination,
			DisconnectedResourceSet resourceSet);
	}
}
