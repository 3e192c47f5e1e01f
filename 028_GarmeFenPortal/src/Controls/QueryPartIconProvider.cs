/*
 * Picks the icon content path for a query part. The part is unwrapped past any referenced query
 * part, then run through an ordered chain of tests: parameterized templates, set template
 * instances, parts that reference non-expansion templates, concrete cube object types, and finally
 * any resource part. Measure and level icons consult the cube definition when one is given, and
 * resource icons come from the resource view index. A part matching no test gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls
{
    public static class QueryPartIconProvider
    {
        /// <summary>
        /// Drill-down member and drill-down level templates count as expansions; a reference to
        /// either alone does not give a part the expression template icon.
        /// </summary>
        static private readonly List<Guid> ExpansionTemplateIds = new List<Guid>
        {
            SystemResources.DrillDownMember,
            SystemResources.DrillDownLevel,
        };

        /// <summary>
        /// Same result as GetIconFullName; the attribute marks that null comes back when no case
        /// matches.
        /// </summary>
        [CanBeNull]
        public static ContentPath GetIcon(ICubeDefinition cubeDefinition, IQueryPart queryPart)
        {
            return GetIconFullName(cubeDefinition, queryPart);
        }

        public static ContentPath GetIconFullName(ICubeDefinition cubeDefinition, IQueryPart queryPart)
        {
            // Most tests below use the unwrapped part, but the set template instance and reference
            // template tests use the part as passed in.
            var unwrappedQueryPart = queryPart.UnwrapPastReferencedQueryPart();

            // The first true test wins, so a part that is both a NumericTemplateInstance and a
            // MemberSet gets the calculated member icon, never the named set one.
            return

                // Any /template/ with a non-resource parameter should have a rainbow cube
                IsParameterizedTemplate(unwrappedQueryPart) ? PortalContent.Controls_UserControls_ResourceControls_ExpressionTemplates_IconExpressionTemplate_svg :

                // MemberSet templates really are templates instances not templates of their own
                queryPart is SetTemplateInstance ? PortalContent.Controls_UserControls_ResourceControls_NamedSets_IconNamedSet_svg :

                // Any TemplateInstance that includes a non-expansion reference of a template should be an
                // expression template icon since the reference is not just bubbling out child icons.
                HasNonExpansionReferenceTemplate(queryPart) ? PortalContent.Controls_UserControls_ResourceControls_ExpressionTemplates_IconExpressionTemplate_svg :

                // A NumericTemplateInstance of not SystemTemplates.Constant gets a functional icon (such as PelvazoMemberSet -> DRILLDOWNLEVEL)
                unwrappedQueryPart is NumericTemplateInstance && !unwrappedQueryPart.IsSystemTemplate(SystemResources.Constant) ? PortalContent.Controls_TreeViews_DimensionTrees_Images_PelvazoCalculatedMember_svg :

                // A NumericTemplateInstance of SystemTemplates.Constant or the underlying query parts (which should be gathered
                // by the template) get a concrete object icon (such as PelvazoCalculatedMemberInstance)
                unwrappedQueryPart is Measure measure ? MeasureIcon(cubeDefinition, measure) :
                unwrappedQueryPart is MeasureGroup ? PortalContent.Controls_TreeViews_DimensionTrees_Images_MeasureGroup_svg :
                unwrappedQueryPart is PelvazoCalculatedMemberInstance ? PortalContent.Images_PelvazoCalculatedMemberInstance_svg :
                unwrappedQueryPart is PelvazoNamedSetInstance ? PortalContent.Images_PelvazoNamedSetInstance_svg :
                unwrappedQueryPart is Member or MemberTemplateInstance ? PortalContent.Controls_TreeViews_DimensionTrees_Images_Member_svg :
                unwrappedQueryPart is Dimension ? PortalContent.Controls_TreeViews_DimensionTrees_Images_Dimension_svg :
                unwrappedQueryPart is DimensionAttribute ? PortalContent.Controls_TreeViews_DimensionTrees_Images_Attributes_svg :
                unwrappedQueryPart is Hierarchy ? PortalContent.Controls_TreeViews_DimensionTrees_Images_Hierarchy_svg :
                unwrappedQueryPart is MemberProperty ? PortalContent.Controls_TreeViews_DimensionTrees_Images_MemberProperty_svg :
                unwrappedQueryPart is BooleanTemplateInstance ? PortalContent.Controls_UserControls_ResourceControls_ExpressionTemplates_BooleanTemplate_svg :
                unwrappedQueryPart is Level level ? LevelIcon(cubeDefinition, level) :

                // The base class of /all/ template instances; must be tested after NumericTemplateInstance, BooleanTemplateInstance and SetTemplateInstance are tested.
                unwrappedQueryPart is MemberSet ? PortalContent.Controls_TreeViews_DimensionTrees_Images_NamedSet_svg :
                unwrappedQueryPart is NamedSet ? PortalContent.Controls_TreeViews_DimensionTrees_Images_NamedSet_svg :

                // Any ResourcePart (which is the base class of template instances et al) should display a resource icon.
                unwrappedQueryPart is ResourcePart resourcePart ? ResourceIcon(resourcePart) :

                null;
        }

        static private bool IsParameterizedTemplate(IQueryPart queryPart)
        {
            // True for a typed template instance that reports no missing resources and whose
            // template resource is present with TemplateField set; a null template resource gives
            // false.
            return queryPart is TypedTemplateInstance instance && !instance.MissingResources && instance.TemplateResource is not null && instance.TemplateResource.TemplateField;
        }

        static private bool HasNonExpansionReferenceTemplate(IQueryPart queryPart)
        {
            // Any reference template outside the expansion list makes this true; a part with no
            // reference templates gives false.
            return queryPart.GetReferenceTemplates().Any(t => !IsExpansionTemplate(t));
        }

        static private bool IsExpansionTemplate(TypedTemplateInstance typedTemplateInstance)
        {
            // Matches on the template resource reference id, so every instance of a drill-down
            // template counts as an expansion.
            return ExpansionTemplateIds.Contains(typedTemplateInstance.TemplateResourceReference.Id);
        }

        static private ContentPath MeasureIcon(ICubeDefinition cubeDefinition, Measure measure)
        {
            // Without a cube definition the calculated status can't be looked up, so the plain
            // measure icon is used.
            if (cubeDefinition is null)
            {
                return PortalContent.Controls_TreeViews_DimensionTrees_Images_Measure_svg;
            }
            var resource = cubeDefinition.GetMeasure(measure.UniqueName);
            // A measure not found in the cube definition also gets the plain measure icon.
            return resource != null && resource.IsCalculated ?
                PortalContent.Controls_TreeViews_DimensionTrees_Images_CalculatedMember_svg :
                PortalContent.Controls_TreeViews_DimensionTrees_Images_Measure_svg;
        }

        static private ContentPath LevelIcon(ICubeDefinition cubeDefinition, Level level)
        {
            if (cubeDefinition is null)
            {
                return PortalContent.Controls_TreeViews_DimensionTrees_Images_Level0_svg;
            }
            var resource = cubeDefinition.GetLevel(level.UniqueName);
            if (resource is null)
            {
                return PortalContent.Controls_TreeViews_DimensionTrees_Images_Level0_svg;
            }
            var hierarchy = cubeDefinition.GetHierarchy(resource.HierarchyUniqueName);
            // Adds one when the hierarchy has no All level. Example: LevelNumber 0 gives 1 and the
            // Level1 icon without an All level, but stays 0 and gives Level0 with one.
            var levelNumber = resource.LevelNumber + (!hierarchy.HasAllLevel ? 1 : 0);

            // Numbers of 6 and above, and any negative number, fall through to the Level6 icon.
            return levelNumber switch
            {
                0 => PortalContent.Controls_TreeViews_DimensionTrees_Images_Level0_svg,
                1 => PortalContent.Controls_TreeViews_DimensionTrees_Images_Level1_svg,
                2 => PortalContent.Controls_TreeViews_DimensionTrees_Images_Level2_svg,
                3 => PortalContent.Controls_TreeViews_DimensionTrees_Images_Level3_svg,
                4 => PortalContent.Controls_TreeViews_DimensionTrees_Images_Level4_svg,
                5 => PortalContent.Controls_TreeViews_DimensionTrees_Images_Level5_svg,
                _ => PortalContent.Controls_TreeViews_DimensionTrees_Images_Level6_svg
            };
        }

        static private ContentPath ResourceIcon(ResourcePart resourcePart)
        {
            // Properties are read only from a usable reference; otherwise null is passed to
            // IconPath.
            var properties = resourcePart.ResourceReference.IsUsable ?
                                 resourcePart.ResourceReference.ResourceForRead.Properties :
                                 null;

            // The icon is looked up by the reference's resource type name in the static resource
            // view index.
            return ResourceViewIndex.Static[resourcePart.ResourceReference.ResourceTypeName].IconPath(properties);
        }
    }
}
