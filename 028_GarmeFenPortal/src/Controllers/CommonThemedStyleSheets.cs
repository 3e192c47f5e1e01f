/*
 * Picks extra embedded style sheet names for a themed view by comparing a child theme with the
 * organization's base theme. The base theme manager is built once, in the constructor, from the
 * organization. ResourceNames yields the inline-slicers LESS resource only when the child's
 * foreground color differs from the base one.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Themes;
using GarmeFen.Resources.Themes.ThemeComponents;
using CommonComponents = GarmeFen.Resources.Themes.ThemeComponents.CommonComponents;

namespace GarmeFen.Portal.Controllers
{
    public class CommonThemedStyleSheets : ICommonThemedStyleSheets
    {
        const string InlineSlicersClass = "GarmeFen.Portal.Styles.Consumer.ResourceStyles.InlineSlicersResourceStyles.less";
        private readonly IThemeManager _baseThemeManager;

        public CommonThemedStyleSheets(IThemeManagerFactory themeManagerFactory, IOrganization organization)
        {
            _baseThemeManager = themeManagerFactory.Create(organization);
        }

        /// <summary>
        /// This is a lazy iterator, so the color comparison runs only when the sequence is
        /// enumerated. An unchanged foreground color yields an empty sequence.
        /// </summary>
        public IEnumerable<string> ResourceNames(IThemeManager childThemeManager)
        {
            if (IsForegroundColorThemed(childThemeManager))
                yield return InlineSlicersClass;
        }

        private bool IsForegroundColorThemed(IThemeManager childThemeManager)
        {
            string baseThemeComponentColor = _baseThemeManager[CommonComponents.Base.ForegroundColor];
            return childThemeManager[CommonComponents.Base.ForegroundColor] != baseThemeComponentColor;
        }
    }
}
