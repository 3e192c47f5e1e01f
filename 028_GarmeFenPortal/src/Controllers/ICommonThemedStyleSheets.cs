/*
 * Yields style sheet resource names for the given child theme manager.
 */
using System.Collections.Generic;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Controllers;

public interface ICommonThemedStyleSheets
{
	IEnumerable<string> ResourceNames(IThemeManager childThemeManager);
}
