/*
 * Supplies the import-resources prompt with an import's references, found through a state pocket
 * key. That key is the provider's only serialized state, and the parameterless constructor and
 * property accessors exist for XML serialization.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.Resolutions;
using Pelvazo.Collections;
using GarmeFen.Resources.Resolutions;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
	[UsedInTypeScript]
	public class PromptOnImportResourcesFromImportProvider : PromptOnImportResourceProvider
	{
		private string _statePocketKey;

		[ForXmlSerializationOnly]
		public PromptOnImportResourcesFromImportProvider() {}

		public PromptOnImportResourcesFromImportProvider(string statePocketKey)
		{
			StatePocketKey = statePocketKey;
		}

		public string StatePocketKey
		{
			[ForXmlSerializationOnly]
			get => _statePocketKey;
			[ForXmlSerializationOnly]
			set => _statePocketKey = value;
		}

		public bool HasResources
		{
			[ForXmlSerializationOnly]
			get => ResourceReferences.Any();
		}

		[ScriptIgnore]
		[JsonIgnore]
		protected override IEnumerable<IResourceReference> AllResources => new ImportController(StatePocketKey).ResourceInstance.References;
	}
}
