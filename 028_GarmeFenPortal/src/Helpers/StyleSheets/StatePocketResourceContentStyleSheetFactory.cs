/*
 * Builds the stylesheet for one state pocket. The pocket key is used to find the pocket's stored
 * resource view state. A theme manager is made from that view state's resource and theme
 * overrides. The named embedded resource stylesheet is then created from this assembly, restricted
 * to a CSS class derived from the key, together with a theme-components stylesheet driven by the
 * same theme manager.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets
{
    public class StatePocketResourceContentStyleSheetFactory
    {
        public StatePocketResourceContentStyleSheetFactory(
            IResourceContentStyleSheetFactory styleSheetFactory, GarmeFen.Resources.Themes.IThemeManagerFactory themeManagerFactory,
            IStatePocketViewStateProvider viewStateProvider, IStatePocketProvider statePocketProvider)
        {
            this.styleSheetFactory = styleSheetFactory;
            this.themeManagerFactory = themeManagerFactory;
            this.viewStateProvider = viewStateProvider;
            this.statePocketProvider = statePocketProvider;
        }

        private const string CssClassPrefix = "id";

        private readonly IResourceContentStyleSheetFactory styleSheetFactory;
        private readonly GarmeFen.Resources.Themes.IThemeManagerFactory themeManagerFactory;
        private readonly IStatePocketViewStateProvider viewStateProvider;
        private readonly IStatePocketProvider statePocketProvider;

        /// <summary>
        /// Prefixes the key with "id", so key "abc" gives class "idabc".
        /// </summary>
        public static string ClassRestriction(string statePocketKey)
        {
            return CssClassPrefix + statePocketKey;
        }

        public IStyleSheet Get(string resourceName, string statePocketKey)
        {
            // The state pocket must already exist, and its view state is cast to
            // IResourceViewState. A view state of another type throws InvalidCastException here.
            IResourceViewState viewState = (IResourceViewState)viewStateProvider.GetExistingViewState(statePocketProvider.GetExisting(statePocketKey));
            IThemeManager themeManager = themeManagerFactory.Create(viewState.Resource, viewState.ThemeOverrides);

            StatePocketResourceThemeComponentStyleSheet themeComponents = new StatePocketResourceThemeComponentStyleSheet(statePocketKey, themeManager);

            // GetType().Assembly points at the assembly holding this factory, which is where
            // resourceName is looked up.
            return styleSheetFactory.Create(GetType()
                                                .Assembly, resourceName, ClassRestriction(statePocketKey), themeComponents);
        }

        /// <summary>
        /// Wraps the theme manager as an IStyleSheet, so theme component styles can be passed to
        /// the resource stylesheet factory.
        /// </summary>
        private class StatePocketResourceThemeComponentStyleSheet : IStyleSheet
        {
            private readonly string statePocketKey;
            private readonly IThemeManager themeManager;

            public StatePocketResourceThemeComponentStyleSheet(string statePocketKey, IThemeManager themeManager)
            {
                this.statePocketKey = statePocketKey;
                this.themeManager = themeManager;
            }

            /// <summary>
            /// Appending the pocket key keeps the ids of different pockets apart.
            /// </summary>
            public string Id => "StatePocketThemeComponents" + statePocketKey;

            /// <summary>
            /// Rebuilds the component stylesheet from the theme manager on every read; nothing is
            /// kept between reads.
            /// </summary>
            public Less Content => BuildStyleSheet()
                .Content;

            public IEnumerable<string> Dependencies
            {
                get { yield break; }
            }

            /// <summary>
            /// The hash comes only from the theme manager, so it changes only when the theme
            /// manager's hash does.
            /// </summary>
            public string Hash()
            {
                return themeManager.Hash();
            }

            private IStyleSheet BuildStyleSheet()
            {
                return new ThemeComponentsStyleSheetBuilder(themeManager).Build();
            }
        }
    }
}
