/*
 * Exposes an import's resources for validation, keyed by a state pocket key that is serialized
 * with the provider. The references are reread on each access through a new ImportController, and
 * valid resources are never displayed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Resolutions;
using Pelvazo.Query.Diagnosis;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
	[UsedInTypeScript]
	public class ValidateImportResourcesProvider : IResourceValidationProvider
	{
		private string _statePocketKey;

		[ForXmlSerializationOnly]
		public ValidateImportResourcesProvider() {}

		public ValidateImportResourcesProvider(string statePocketKey)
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
			get
			{
				// True when any referenced resource's type implements IDiagnosable. An import
				// whose references are all of other types reports nothing to validate.
				return ResourceReferences
					.Any(r => typeof(IDiagnosable)
						.IsAssignableFrom(ResourceTypeManager.GetResourceType(r.ResourceTypeName)));
			}
		}
		
		public bool DisplayValidResources => false;

		[ScriptIgnore]
		[JsonIgnore]
		public IEnumerable<IResourceReference> ResourceReferences => new ImportController(StatePocketKey).ResourceInstance.References;
	}
}
