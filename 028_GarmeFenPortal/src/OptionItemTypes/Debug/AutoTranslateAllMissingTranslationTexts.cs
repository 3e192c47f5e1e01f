/*
 * Declares an empty internal class in the debug option item namespace, with no members, state or
 * behavior of its own.
 */
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls;
using GarmeFen.Presentation;
using Pelvazo.Collections.Trees;
using Pelvazo.Localization;
using Pelvazo.Security;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Controls;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.OptionItemTypes.Debug
{
	internal class AutoTranslateAllMissingTranslationTexts
	{

	}
}
