using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.OptionItemTypes.Administration.Organizations;
using GarmeFen.Presentation;
using GarmeFen.TranslationTexts;
using Pelvazo.Collections.Trees;
using Pelvazo.Localization;
using Pelvazo.Query.Translation;
using Pelvazo.Security;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.ControlTemplates;
using Pelvazo.Web.Core.ControlTemplates.ActionPaneHandlingActions;
using Pelvazo.Web.Core.ControlTemplates.GroupingTextBoxes;
using Pelvazo.Web.Core.Controls;
using Pelvazo.Web.Core.Controls.Dialogs;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Utilities;
using Pelvazo.Web.Core.WampRouting.Remoting;

namespace GarmeFen.Portal.OptionItemTypes.Debug
{
	/// <summary>
	/// Declares no members, so it carries no state and offers no behaviour of its own.
	/// </summary>
	internal class AutoTranslateAllMissingTranslationTexts
	{

	}
}
