/*
 * Supplies a fixed list of resource ids to the prompt-on-import check. The ids are kept as a Guid
 * list so the provider can be serialized and sent to the client and back. The base class filters
 * them down to resources that are flagged to prompt on import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
	/// <summary>
	/// Provides resources from a specified list to be checked for prompts on import.
	/// </summary>
	[UsedInTypeScript]
	public class PromptOnImportDirectResourceProvider : PromptOnImportResourceProvider
	{
		private List<Guid> _resourceIds;

		/// <summary>
		/// Only for serialization!
		/// </summary>
		[ForXmlSerializationOnly]
		public PromptOnImportDirectResourceProvider()
		{
			// Starts with an empty list so a deserialized instance never holds a null list.
			_resourceIds = new List<Guid>();
		}

		public PromptOnImportDirectResourceProvider(IEnumerable<Guid> resourceReferences)
		{
			if (resourceReferences == null)
			{
				throw new ArgumentNullException("resourceReferences");
			}
			// A null argument is rejected above. The ids are copied, so later changes to the
			// caller's sequence have no effect.
			_resourceIds = resourceReferences.ToList();
		}

		[ScriptIgnore]
		[JsonIgnore]
		protected override IEnumerable<IResourceReference> AllResources
		{
			get
			{
				// Builds new references on every enumeration, each with a null second argument.
				return _resourceIds.Select(id => new ResourceReference<Resource>(id, null));
			}
		}

		/// <summary>
		/// Only for serialization.
		/// </summary>
		public List<Guid> PromptOnImportResources
		{
			// Hands out the live list, so serialization reads and replaces the same list that
			// AllResources enumerates.
			[ForXmlSerializationOnly]
			get { return _resourceIds; }
			[ForXmlSerializationOnly]
			set { _resourceIds = value; }
		}
	}
}
