/*
 * Builds per-model OData link paths of the form organization/Warehouse/resource path/odata/OData
 * path and percent-encodes the result. It returns null when the model, the OData path or the
 * organization name is missing, which lets callers fall back to other link generation.
 */
using Autofac.AttributeExtensions;
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.OData
{
    [SingleInstance]
    internal class ODataModelPathBuilder
    {
        private static readonly string OrganizationParameter = "{" + OrgRouteProvider.RouteParameter + "}";
        private readonly IResourcePathFactory resourcePathFactory;
        /// <summary>
        /// Depends on OrganizationParameter being declared above it, because static initializers
        /// run in textual order. Reordering them would concatenate a null and yield just
        /// /Warehouse.
        /// </summary>
        public static readonly string WarehouseRouteTemplate = OrganizationParameter + "/Warehouse";
        public static readonly string ODataSuffix = "odata";
        public ODataModelPathBuilder(IResourcePathFactory resourcePathFactory)
        {
            this.resourcePathFactory = resourcePathFactory;
        }

        public string Path(ResourceProperties modelProperties, string oDataPath)
        {
            if (modelProperties is null || oDataPath is null)
            {
                return null;
            }

            var organizationName = modelProperties.Policy.Value?.Organization.Value?.Name.DefaultCultureValue;

            if (organizationName is null)
            {
                return null;
            }

            var resourcePath = this.resourcePathFactory.Create(modelProperties);
            // For example, organization Org1, escaped resource path Sales/Q1 and OData path Orders
            // combine to Org1/Warehouse/Sales/Q1/odata/Orders before encoding.
            return UriEncode(
                CombinePathSegments(
                    CombinePathSegments(CombinePathSegments(WarehouseRouteTemplate.Replace(OrganizationParameter, organizationName), resourcePath.EscapedPath), ODataSuffix),
                    oDataPath));
        }

        /// <summary>
        /// Joins the two parts with one slash only when both are non-empty and drops an empty side.
        /// So ("a", "") gives "a", and an empty prefix returns the second argument unchanged.
        /// </summary>
        private static string CombinePathSegments(string routePrefix, string odataPath)
        {
            if (!string.IsNullOrEmpty(routePrefix))
            {
                if (!string.IsNullOrEmpty(odataPath))
                {
                    return routePrefix + "/" + odataPath;
                }

                return routePrefix;
            }

            return odataPath;
        }

        private static readonly string EscapedHashMark = Uri.HexEscape('#');

        private static readonly string EscapedQuestionMark = Uri.HexEscape('?');

        private static string UriEncode(string str)
        {
#pragma warning disable CS0618
            // EscapeUriString leaves # and ? alone because they are legal URI delimiters. They are
            // therefore replaced with %23 and %3F so they stay inside the path instead of starting
            // a fragment or query.
            return Uri.EscapeUriString(str)
#pragma warning restore CS0618
                .Replace("#", EscapedHashMark)
                .Replace("?", EscapedQuestionMark);
        }
    }
}
