/*
 * Server side of the resolution wizard pane. It parses the JSON id list once and gives the same
 * ids to three providers: missing members, prompt on import and validation. Each provider is
 * serialized to JSON and handed to the ResolutionWizard client control. The client later posts
 * these strings back to ResolutionService, which deserializes them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.ClientControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources;
using GarmeFen.Resources.Resolutions;
using Pelvazo.JsonSerialization;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
	/// <summary>
	/// Contains the steps involved in the resolution wizard.
	/// </summary>
	internal class ResolutionWizardPane : JavascriptBootstrapPane
	{
		/// <param name="resourceIdsJson">
		/// JSON serialized list of resource ids that indicates which resources should be validated.
		/// </param>
		public ResolutionWizardPane(string resourceIdsJson, ViewStateKey viewStateKey)
			: base(ResolutionWizard(resourceIdsJson, viewStateKey), /*header*/ImportText.Label_ResolutionWizard, PortalContent.Images_ReviewAnalytics_svg, IconNames.Check)
		{
		}

		/// <summary>
		/// Runs before the base constructor, which is why it is static.
		/// </summary>
		private static ResolutionWizard ResolutionWizard(string resourceIdsJson, ViewStateKey viewStateKey)
		{
			// Malformed JSON fails here, while the pane is still being built.
			var resourceIds = resourceIdsJson.PelvazoFromJson<List<Guid>>();
			return new ResolutionWizard
			{
				Id = "ResolutionWizard",
				ViewStateKey = viewStateKey,
				MissingMembersProvider = new ResourceIdMissingMembersProvider(resourceIds).LegacyToJson(),
				PromptOnImportResourceProvider = new PromptOnImportDirectResourceProvider(resourceIds).LegacyToJson(),
				ValidateResourceProvider = new DirectValidationResourceProvider(resourceIds).LegacyToJson()
			};
		}

		/// <summary>
		/// Tag used to pick this pane's help content.
		/// </summary>
		public override string LegacyPaneHelpTag
		{
			get { return "resolutionWizard"; }
		}
	}
}
