/*
 * Registers the portal's routes through a single IRegistersRoutes instance. RegisterRoutes sends
 * requests for physical files through routing too, then maps robots.txt, the favicon routes,
 * ignores for handler extensions and the Web Forms page routes. Order matters because the first
 * matching route wins, so the named .aspx pages are mapped before the blanket aspx ignore.
 * Organization-prefixed routes share one injected constraint that limits which first segments
 * count as organizations.
 */
using Autofac.AttributeExtensions;
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Reflection;

namespace GarmeFen.Portal
{
    [SingleInstance(As = new[] { typeof(IRegistersRoutes) })]
    public class RouteConfig : IRegistersRoutes
    {
        // Used as the constraint on the organization segment of the favicon route and the Design
        // page route.
        private IOrganizationNamesOnlyConstraint organizationNamesConstraint;

        public RouteConfig(IOrganizationNamesOnlyConstraint organizationNamesConstraint)
        {
            this.organizationNamesConstraint = organizationNamesConstraint;
        }

        internal const string Admin = "Admin";
        internal const string Design = "Design";

        public void RegisterRoutes(RouteCollection routes)
        {
			// Without this, existing files such as the .aspx pages would be served directly and
			// bypass the routes below.
			routes.RouteExistingFiles = true;

            // Marked anonymous so robots.txt is reachable without signing in.
            routes.MapRoute("robots.txt", "robots.txt", new { controller = "Robots", action = "Index" }).AllowAnonymous();

            MapFavIcons(routes);
            MapWebServices(routes);
            MapWebForms(routes);
        }

        private static void MapWebServices(RouteCollection routes)
        {
            routes.IgnoreFileExtension("axd");
            routes.IgnoreFileExtension("asmx");
            routes.IgnoreFileExtension("ashx");
        }

        private void MapWebForms(RouteCollection routes)
        {
            //upload popup needs to be aspx because we use it as a popup
            routes.MapRelativeAndPhysicalPageRoute("Controls/Uploads/Upload.aspx");

            //used by webforms page to forward a request to the main mvc page as a new request to allow routes to function as intended.
            routes.MapRelativeAndPhysicalPageRoute("Controls/UserControls/ResourceControls/ReportingServicesReports/RSRedirectorPage.aspx");
            routes.MapRelativeAndPhysicalPageRoute("Controls/UserControls/RichTextEditor/RichTextEditorContents.aspx");

            // Design becomes reachable as {organization}/Design and as plain Design, both served
            // by Pages/Main.aspx.
            MapPageRouteWithOrganizationPrefix(routes, Design, Design, "Pages/Main.aspx").With(r => r.EntryPath().EnableRibbon());

            routes.MapPageAliasRoute("PrintPopup.aspx", "Pages/PrintPopup.aspx");


            //Kept for the old viewer url
            routes.MapRelativeAndPhysicalPageRoute("ViewerCompat", "Pages/ViewerCompat.aspx");


            // Added after the page routes so those are matched first, and any other .aspx request
            // is left to the page handler.
            routes.IgnoreFileExtension("aspx");
        }

        private void MapFavIcons(RouteCollection routes)
        {
            var values = new { controller = "Branding", action = "FavIcon" };
            var constraints = new { organizationNamesConstraint = this.organizationNamesConstraint };
            // Matches {Organization}/favicon.ico only when the constraint accepts the first
            // segment, and serves it from the same Branding FavIcon action.
            var orgFavIconRoute = routes.MapRoute("OrgFavIcon", "{Organization}/favicon.ico", values, constraints);

            var defaultFavIconRoute = routes.MapRoute("FavIcon", "favicon.ico", values);
            // Only the plain favicon route is marked anonymous here.
            defaultFavIconRoute.AllowAnonymous();

            orgFavIconRoute.OrganizationInParams();
        }

        OrgRouteWrapper MapPageRouteWithOrganizationPrefix(RouteCollection routes, string name, string url, string relativePathToPageFile)
        {
            // For name Design and url Design, this yields {organization}/Design mapped to
            // ~/Pages/Main.aspx.
            var urlWithOrg = "{organization}/" + url;

            var pageDefaultValues = RouteExtensions.DefaultParameters;
            var organizationConstraints = new RouteValueDictionary { { "organization", organizationNamesConstraint } };
            // The false argument turns off the physical-URL access check for the page file.
            var route1 = routes.MapPageRoute(name, urlWithOrg, "~/" + relativePathToPageFile, false, pageDefaultValues, organizationConstraints);
            // The unprefixed route has no name and redirects to the named organization route, so a
            // bare Design request ends up on the prefixed form.
            var route2 = routes.MapPageRoute(null, url, "~/" + relativePathToPageFile, false, pageDefaultValues).RedirectToOrganizationRoute(name);

            route1.OrganizationInParams();

            return new OrgRouteWrapper(route1, route2);
        }
    }
}
