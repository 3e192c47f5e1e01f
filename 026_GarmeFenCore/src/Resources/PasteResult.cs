/*
 * The outcome of a paste: a fixed insertion status, plus lists of excluded and conflicting
 * resource properties that stay empty until a caller replaces them.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public class PasteResult
	{
		public PasteResult(InsertionResult status)
		{
			Status = status;
			ExcludedResources = new List<ResourceProperties>();
			ConflictingResources = new List<ResourceProperties>();
		}

		public InsertionResult Status { get; }

		public IReadOnlyCollection<ResourceProperties> ExcludedResources { get; set; }
		
		public IReadOnlyCollection<ResourceProperties> ConflictingResources { get; set; }
	}
}
