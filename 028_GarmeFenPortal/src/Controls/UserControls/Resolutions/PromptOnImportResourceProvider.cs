/*
 * Narrows a subclass's resources down to those that should prompt on import. Types that do not
 * implement IReviewable are skipped before any resource is loaded. Valid resources are always
 * shown in the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Resolutions;
using Pelvazo.Query;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
	/// <summary>
	/// Provides resources to be checked for prompts on import.
	/// </summary>
	public abstract class PromptOnImportResourceProvider : IResourceValidationProvider
	{
		protected abstract IEnumerable<IResourceReference> AllResources { get; }

		public bool DisplayValidResources
		{
			get { return true; }
		}

		[ScriptIgnore]
		[JsonIgnore]
		public IEnumerable<IResourceReference> ResourceReferences
		{
			// Deferred filter, so each enumeration rechecks types and loads resources again.
			get { return AllResources.Where(IsPromptOnImport); }
		}

		private static bool IsPromptOnImport(IResourceReference reference)
		{
			Type resourceType = ResourceTypeManager.GetResourceType(reference.ResourceTypeName);
			// Checking the type name first avoids loading resources that cannot carry the flag.
			if(!typeof(IReviewable).IsAssignableFrom(resourceType))
			{
				return false;
			}
			// Loads the resource for reading and returns its PromptOnImport flag.
			return ((IReviewable)(object)reference.ResourceForRead).PromptOnImport;
		}
	}
}
