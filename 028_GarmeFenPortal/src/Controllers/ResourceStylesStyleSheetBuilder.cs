/*
 * Builds the style sheet for one resource view. If the resource has no local theme and the view
 * state has no theme overrides, the result is an empty style sheet. Otherwise it combines the
 * feature-switch sheet, the theme-component sheet and one embedded sheet per resource name, each
 * embedded sheet scoped by a CSS class derived from the view-state key. The resource names are the
 * view's own style sheets followed by any extra names from the common themed style sheets.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.StyleSheets;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources.Themes;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Controllers
{
    public class ResourceStylesStyleSheetBuilder
    {
        private readonly IResourceViewInfo _viewInfo;
        private readonly IResourceViewState _viewState;
        private readonly IEmbeddedStyleSheetFactory _styleSheetFactory;
        private readonly IThemeComponentsStyleSheetBuilder _themeComponentsStyleSheetBuilder;
        private FeatureSwitchesStyleSheetBuilder _featureSwitchesStyleSheetBuilder;
        private readonly IThemeManager _resourceThemeManager;
        private readonly ICommonThemedStyleSheets _commonThemedStyleSheets;
        /// <summary>
        /// Prefix for the scoping class: a view-state key of "abc" gives the class "idabc".
        /// </summary>
        private const string CssClassPrefix = "id";

        public ResourceStylesStyleSheetBuilder(IResourceViewInfo viewInfo, IResourceViewState viewState, IEmbeddedStyleSheetFactory styleSheetFactory, IThemeComponentsStyleSheetBuilder themeComponentsStyleSheetBuilder, FeatureSwitchesStyleSheetBuilder featureSwitchesStyleSheetBuilder, IThemeManager resourceThemeManager, ICommonThemedStyleSheets commonThemedStyleSheets)
        {
            _viewInfo = viewInfo;
            _viewState = viewState;
            _styleSheetFactory = styleSheetFactory;
            _themeComponentsStyleSheetBuilder = themeComponentsStyleSheetBuilder;
            _featureSwitchesStyleSheetBuilder = featureSwitchesStyleSheetBuilder;
            _resourceThemeManager = resourceThemeManager;
            _commonThemedStyleSheets = commonThemedStyleSheets;
        }

        private static string ClassRestriction(string viewStateKey)
        {
            return CssClassPrefix + viewStateKey;
        }

        public IStyleSheet Build()
        {
            // A sheet is built when either condition holds: the resource's own theme, or theme
            // overrides on the view state alone.
            if (!ResourceIsThemed && _viewState.ThemeOverrides.IsEmpty)
                return StyleSheet.Empty;
            return GetCss(ResourceNames(), _viewState.ViewStateKey);
        }

        private bool ResourceIsThemed
        {
            // A resource counts as themed when it implements IThemeable and its LocalTheme is not
            // empty.
            get { return (_viewState.Resource as IThemeable).IfIs<IThemeable>(t => !t.LocalTheme.IsEmpty); }
        }

        private IEnumerable<string> ResourceNames()
        {
            // The common themed names go through the resource's theme manager, so the
            // inline-slicers sheet is appended only when that theme's foreground color differs
            // from the organization base.
            return _viewInfo.ResourceStyleSheets.Concat(_commonThemedStyleSheets.ResourceNames(_resourceThemeManager));
        }

        private IStyleSheet GetCss(IEnumerable<string> embeddedResourceNames, string viewStateKey)
        {
            // The composite keeps this order: feature switches first, then theme components, then
            // the embedded sheets in name order.
            IStyleSheet featureSwitches = _featureSwitchesStyleSheetBuilder.Build();
            IStyleSheet themedCss = _themeComponentsStyleSheetBuilder.Build();
            var styleSheets =
                embeddedResourceNames.Select(
                    r => _styleSheetFactory.Create(GetType().Assembly, r, ClassRestriction(viewStateKey)))
                    .Cast<IStyleSheet>();
            var resultingStyleSheet = new List<IStyleSheet> { featureSwitches, themedCss };
            resultingStyleSheet.AddRange(styleSheets);
            return new CompositeStyleSheet(resultingStyleSheet.ToArray());
        }
    }
}
