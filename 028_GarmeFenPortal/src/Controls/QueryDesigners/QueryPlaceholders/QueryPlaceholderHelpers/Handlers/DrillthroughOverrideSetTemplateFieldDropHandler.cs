/*
 * Enforces what a drillthrough override set may contain. Calculated members, named sets and
 * numeric templates are rejected. Dimension tree drops and resource drops are checked first, and
 * the base handles them only if the check passes; otherwise a LocalizedException with the override
 * set message is thrown. The static validators are public and are also used by
 * DrillthroughOverrideSetListDropHandler for plain set lists.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Portal;
using Pelvazo.Exceptions;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using GarmeFen.Resources.Query;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    public class DrillthroughOverrideSetTemplateFieldDropHandler : TemplateInstanceSetListDropHandler
    {
        public DrillthroughOverrideSetTemplateFieldDropHandler(TemplateInstanceDropContext context)
            : base(context)
        {
        }

        protected override QueryModificationResult HandleDimensionTreeDrop()
        {
            // The whole tree under Context.DimensionTreeSets is checked before anything is added.
            AssertSetListHasNoUnsupportedQueryPartsForOverrideSet(Context.DimensionTreeSets, CubeDefinition);

            return base.HandleDimensionTreeDrop();
        }

        public static void AssertSetListHasNoUnsupportedQueryPartsForOverrideSet(IQueryPart queryPart, ICubeDefinition cubeDef)
        {
            // The callback throws on the first unsupported part it is given, so a single bad part
            // anywhere in the tree that RecurseOnQueryParts visits fails the whole drop.
            QueryPartTraversal.RecurseOnQueryParts(new[] { queryPart }, qp => AssertQueryPartIsSupportedForOverrideSet(qp, cubeDef));
        }

        private static bool AssertQueryPartIsSupportedForOverrideSet(IQueryPart queryPart, ICubeDefinition cubeDef)
        {
            var member = queryPart as Member;
            if (member != null)
            {
                // The member is looked up by UniqueName in the cube. A member the cube does not
                // know yields null, counts as not calculated, and passes.
                if ((cubeDef.GetMember(member.UniqueName)?.IsCalculated ?? false))
                {
                    ThrowOverrideSetUsageException();
                }
            }
            // Named sets and numeric template instances inside a set tree are rejected whatever
            // they contain.
            if (queryPart is NamedSet)
            {
                ThrowOverrideSetUsageException();
            }
            if (queryPart is NumericTemplateInstance)
            {
                ThrowOverrideSetUsageException();
            }
            // A part reaches this line only when it passed every check.
            return false;
        }

        private static void ThrowOverrideSetUsageException()
        {
            // The same QueryText entry is passed as both constructor arguments.
            throw new LocalizedException(QueryText.DrillthroughOverrideSetDoesNotSupport, QueryText.DrillthroughOverrideSetDoesNotSupport);
        }

        public static void ValidateResourceDrop(Resource resource, ICubeDefinition cubeDefinition)
        {
            // Resource rules: a calculated member is rejected outright, a named set is rejected
            // only if its SetList holds an unsupported part, a numeric ExpressionTemplate is
            // rejected, and any other resource passes.
            if (resource is PelvazoCalculatedMember)
            {
                ThrowOverrideSetUsageException();
            }

            var namedSet = resource as PelvazoNamedSet;
            if (namedSet != null)
            {
                AssertSetListHasNoUnsupportedQueryPartsForOverrideSet(namedSet.SetList, cubeDefinition);
            }

            var template = resource as ExpressionTemplate;
            // The is test makes the template variable non-null before its Type is read.
            if (resource is ExpressionTemplate && template.Type == TemplateType.Numeric)
            {
                ThrowOverrideSetUsageException();
            }
        }

        protected override QueryModificationResult HandleResourceDrop()
        {
            ValidateResourceDrop(GetDroppedResource(GetDroppedResourceId()), CubeDefinition);

            return base.HandleResourceDrop();
        }
    }
}
