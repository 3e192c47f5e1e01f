/*
 * Identifies a resource history entry by the time it was saved.
 */
using System;

namespace GarmeFen.Portal.Controllers;

public record RevisionReference(DateTime SavedTime) : IResourceHistoryReference;
