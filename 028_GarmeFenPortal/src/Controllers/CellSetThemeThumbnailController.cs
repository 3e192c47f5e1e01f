/*
 * Renders a 65 by 65 PNG thumbnail of a theme's pivot table styling and serves it over HTTP.
 * Generate looks up the bytes in CacheProvider.Shared under a key made from the controller type
 * and the theme id. On a miss it loads the theme, renders it with GetThemeStyle and inserts the
 * result into the theming cache. GetThemeStyle loads a preview XAML template on an STA thread and
 * sizes its Container canvas. CustomizeThemeThumbnail then overwrites the canvas resources with
 * brushes, thicknesses, border styles and font weights read from the theme manager, and the tree
 * is rasterized. CellSetThemeThumbnailUrlHelper builds the URL that reaches Generate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GarmeFen.Resources.Themes;
using IThemeManagerFactory = GarmeFen.Resources.Themes.IThemeManagerFactory;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Caching;
using Pelvazo.Collections;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Colors;
using Pelvazo.Reflection;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Xaml;
using GarmeFen.Portal.Helpers;
using ThemePortalPivotTableBase = GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Base;
using ThemePortalPivotTableItemsParent = GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Items.Parent;
using ThemePortalPivotTableItemsSummary = GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Items.Summary;
using ThemePortalPivotTableHeaderBase = GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable.Header.Base;

namespace GarmeFen.Portal.Controllers
{
    [Lock(LockType.Read)]
    public class CellSetThemeThumbnailController : Controller
    {
        private readonly IThemeManagerFactory themeManagerFactory;
        /// <summary>
        /// Receives newly rendered thumbnails; the lookup in Generate reads CacheProvider.Shared,
        /// not this field.
        /// </summary>
        private readonly IThemingCache themeCache;
        private readonly IOrganization organization;
        private readonly IUserResourceService userResourceService;

        /// <summary>
        /// Route relative to the organization segment; MakeUrlForId puts it after the organization
        /// name, so renaming the action means changing this value too.
        /// </summary>
        internal const string PageUrl = "CellSetThemeThumbnail/Generate";

        /// <summary>
        /// Manifest resource name of the template. The template must contain a Canvas named
        /// Container whose first child is a Viewbox. Its resources must hold BorderDouble,
        /// BorderSingle, WeightBold and WeightNormal, which the Set methods copy into other keys.
        /// </summary>
        private const string XamlPreviewResourceLocation =
            "GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets.Images.ThemePreview.xaml";

        public CellSetThemeThumbnailController(
            IThemeManagerFactory themeManagerFactory,
            IThemingCache themeCache,
            IOrganization organization,
            IUserResourceService resourceService)
        {
            this.themeManagerFactory = themeManagerFactory;
            this.themeCache = themeCache;
            this.organization = organization;
            this.userResourceService = resourceService;
        }

        /// <summary>
        /// Used for the canvas, its Viewbox and the rasterizer so all three agree; a new Size is
        /// built on each read.
        /// </summary>
        private static Size PreviewSize => new Size(65.0, 65.0);

        /// <summary>
        /// Maps resource keys used by the preview template to the theme components whose colors
        /// fill them. A color key added to the template needs a matching entry here, otherwise
        /// CustomizeThemeThumbnail never overwrites it.
        /// </summary>
        private static readonly Dictionary<string, Enum> ColorMapping = new Dictionary<string, Enum>()
                                                                        {
                                                                            {
                                                                                "DataBackground",
                                                                                ThemePortalPivotTableBase.BackgroundColor
                                                                            },
                                                                            {
                                                                                "DataColor", ThemePortalPivotTableBase.FontColor
                                                                            },
                                                                            {
                                                                                "DataBorderTopColor",
                                                                                ThemePortalPivotTableBase.TopBorderColor
                                                                            },
                                                                            {
                                                                                "ParentBackground",
                                                                                ThemePortalPivotTableItemsParent.BackgroundColor
                                                                            },
                                                                            {
                                                                                "ParentColor",
                                                                                ThemePortalPivotTableItemsParent.FontColor
                                                                            },
                                                                            {
                                                                                "ParentBorderTopColor",
                                                                                ThemePortalPivotTableItemsParent
                                                                                    .BorderTopColor
                                                                            },
                                                                            {
                                                                                "ParentBorderBottomColor",
                                                                                ThemePortalPivotTableItemsParent
                                                                                    .BorderBottomColor
                                                                            },
                                                                            {
                                                                                "SummaryBackground",
                                                                                ThemePortalPivotTableItemsSummary.BackgroundColor
                                                                            },
                                                                            {
                                                                                "SummaryColor",
                                                                                ThemePortalPivotTableItemsSummary.FontColor
                                                                            },
                                                                            {
                                                                                "SummaryBorderTopColor",
                                                                                ThemePortalPivotTableItemsSummary
                                                                                    .BorderTopColor
                                                                            },
                                                                            {
                                                                                "SummaryBorderBottomColor",
                                                                                ThemePortalPivotTableItemsSummary
                                                                                    .BorderBottomColor
                                                                            },
                                                                            {
                                                                                "HeaderBackground",
                                                                                ThemePortalPivotTableHeaderBase.BackgroundColor
                                                                            },
                                                                            {
                                                                                "HeaderFontColor",
                                                                                ThemePortalPivotTableHeaderBase.FontColor
                                                                            }
                                                                        };

        /// <summary>
        /// The id must be a GUID string: new Guid throws on null or a malformed value, so a bad id
        /// fails the request instead of returning an image.
        /// </summary>
        [HttpGet]
        public FileResult Generate(string? id)
        {
            var themeId = id;
            // The key is the controller's full type name followed by the raw id text, so the same
            // GUID written in a different letter case or format gives a different key.
            var key = GetType()?.ToString() + themeId;

            if (!(CacheProvider.Shared[key] is byte[] data))
            {
                // A resource that is not a Theme becomes null through the as cast and is still
                // passed on to rendering.
                var theme = this.userResourceService.GetResourceForRead(new Guid(themeId)) as Theme;
                data = GetThemeStyle(theme);
                this.themeCache.Insert(key, data);
            }
            
            return File(data, "image/png");
        }

        /// <summary>
        /// Builds a theme manager from the organization and the theme, wrapped into an array
        /// through Maybe. All WPF work then happens inside one delegate run by StaOperationRunner,
        /// because WPF elements require a single-threaded apartment thread. The PNG bytes leave the
        /// delegate only through the captured data variable.
        /// </summary>
        private byte[] GetThemeStyle(GarmeFen.Core.ITheme? theme)
        {
            byte[]? data = null;
            var themeManager = this.themeManagerFactory.Create(
                this.organization,
                theme.Maybe().ToArray());

            new StaOperationRunner()
            .RunInSta(() => 
            {
                var root = Rasterizer.LoadXaml(
                    StringResource.GetStringResource(
                        Assembly.GetExecutingAssembly(),
                        XamlPreviewResourceLocation));
                // The cast and the member accesses below fail if the template has no Canvas named
                // Container or its first child is not a Viewbox.
                var container = (Canvas)LogicalTreeHelper.FindLogicalNode(root, "Container");

                // The canvas and its Viewbox both get PreviewSize so the scaled content covers the
                // area the rasterizer captures.
                container.Width = PreviewSize.Width;
                container.Height = PreviewSize.Height;

                ((Viewbox)container.Children[0]).Width = PreviewSize.Width;
                ((Viewbox)container.Children[0]).Height = PreviewSize.Height;

                // Resources are replaced before rendering, since the rasterizer captures the tree
                // as it stands at that point.
                CustomizeThemeThumbnail(themeManager, container);

                // Transparency is kept, so areas the template leaves unpainted stay transparent in
                // the PNG.
                data = new Rasterizer(root, PreviewSize)
                   .RenderToPng(retainTransparentBackground: true);
            });
            return data;
        }

        /// <summary>
        /// Colors go in first, then widths, border styles and font weights. The border style and
        /// font weight steps read the template's BorderDouble, BorderSingle, WeightBold and
        /// WeightNormal entries, so those keys must not be among the ones overwritten here.
        /// </summary>
        private static void CustomizeThemeThumbnail(IThemeManager themeManager, Canvas canvas)
        {
            ColorMapping.ForEach(kv => canvas.Resources[kv.Key] = GetColorBrush(themeManager, kv.Value));
            ApplyBorderWidths(themeManager, canvas);
            ApplyBorderStyle(themeManager, canvas);
            ApplyFontWeight(themeManager, canvas);
        }

        /// <summary>
        /// Converts the theme's HTML color string into a XAML Color with HtmlToXamlColor and wraps
        /// it in a new brush for each key.
        /// </summary>
        private static SolidColorBrush GetColorBrush(IThemeManager themeManager, Enum component) 
            => new SolidColorBrush { Color = themeManager[component].HtmlToXamlColor() };

        private static void ApplyBorderWidths(IThemeManager themeManager, Canvas container)
        {
            container.Resources["DataBorderTopWidth"] =
                new Thickness(0, themeManager[ThemePortalPivotTableBase.TopBorderWidth].ToDouble(), 0, 0);
            container.Resources["ParentBorderTopWidth"] = GetThickness(
                themeManager,
                top: true,
                ThemePortalPivotTableItemsParent.BorderTopStyle,
                ThemePortalPivotTableItemsParent.BorderTopWidth);
            container.Resources["ParentBorderBottomWidth"] = GetThickness(
                themeManager,
                top: false,
                ThemePortalPivotTableItemsParent.BorderBottomStyle,
                ThemePortalPivotTableItemsParent.BorderBottomWidth);
            container.Resources["SummaryBorderTopWidth"] = GetThickness(
                themeManager,
                top: true,
                ThemePortalPivotTableItemsSummary.BorderTopStyle,
                ThemePortalPivotTableItemsSummary.BorderTopWidth);
            container.Resources["SummaryBorderBottomWidth"] = GetThickness(
                themeManager,
                top: false,
                ThemePortalPivotTableItemsSummary.BorderBottomStyle,
                ThemePortalPivotTableItemsSummary.BorderBottomWidth);
        }
        
        private static Thickness GetThickness(
            IThemeManager themeManager, bool top, Enum styleKey, Enum widthKey)
        {
            var borderStyle = themeManager[styleKey].ToUpperInvariant();
            var width = themeManager[widthKey].ToUpperInvariant().Replace(@"PX", "").ToDouble();

            if (borderStyle == "DOUBLE")
            {
                width /= 3;
            }

            return !top ? new Thickness(0, 0, 0, width) : new Thickness(0, width, 0, 0);
        }

        /// <summary>
        /// Each parent and summary border gets either the template's BorderDouble or its
        /// BorderSingle resource. Any style other than DOUBLE, such as solid, dashed or an empty
        /// string, falls to BorderSingle.
        /// </summary>
        private static void ApplyBorderStyle(IThemeManager themeManager, Canvas container)
        {
            SetBorderStyle(container, "ParentBorderTopStyle", themeManager, ThemePortalPivotTableItemsParent.BorderTopStyle);
            SetBorderStyle(container, "ParentBorderBottomStyle", themeManager, ThemePortalPivotTableItemsParent.BorderBottomStyle);
            SetBorderStyle(container, "SummaryBorderTopStyle", themeManager, ThemePortalPivotTableItemsSummary.BorderTopStyle);
            SetBorderStyle(container, "SummaryBorderBottomStyle", themeManager, ThemePortalPivotTableItemsSummary.BorderBottomStyle);
        }
        
        private static void SetBorderStyle(Canvas container, string resourceKey, IThemeManager themeManager, Enum component)
            => container.Resources[resourceKey] = themeManager[component].ToUpperInvariant() == "DOUBLE"
                                                      ? container.Resources["BorderDouble"]
                                                      : container.Resources["BorderSingle"];


        /// <summary>
        /// Only BOLD in any casing selects WeightBold; every other value, numeric weights included,
        /// gets WeightNormal.
        /// </summary>
        private static void ApplyFontWeight(IThemeManager themeManager, Canvas container)
        {
            SetFontWeightStyle(container, "DataFontWeight", themeManager, ThemePortalPivotTableBase.FontWeight);
            SetFontWeightStyle(container, "ParentFontWeight", themeManager, ThemePortalPivotTableItemsParent.FontWeight);
            SetFontWeightStyle(container, "SummaryFontWeight", themeManager, ThemePortalPivotTableItemsSummary.FontWeight);
        }

        private static void SetFontWeightStyle(Canvas container, string resourceKey, IThemeManager themeManager, Enum component)
            => container.Resources[resourceKey] = themeManager[component].ToUpperInvariant() == "BOLD"
                                                      ? container.Resources["WeightBold"]
                                                      : container.Resources["WeightNormal"];
    }

    public static class CellSetThemeThumbnailUrlHelper
    {
        /// <summary>
        /// Builds the app-relative thumbnail URL for a theme. For an application at "/portal" and
        /// organization "Sales", it yields "/portal/Sales/CellSetThemeThumbnail/Generate?id="
        /// followed by the id in D format, 32 hex digits in hyphenated groups. AppendTrailingSlash
        /// leaves a root path "/" as a single slash.
        /// </summary>
        public static string MakeUrlForId(Guid themeId)
        {
            return $"{VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath)}{Organization.Current.Name.Value}/{CellSetThemeThumbnailController.PageUrl}?id={themeId:D}";
        }
    }
}
