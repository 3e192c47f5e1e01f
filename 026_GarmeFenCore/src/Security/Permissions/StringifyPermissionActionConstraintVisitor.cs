/*
 * Renders a permission action constraint tree as text using the visitor pattern. A leaf lists its
 * actions, each localized through GetLocalized and joined by commas. A group joins its children's
 * text with a localized And or Or word. Children are rendered through Accept, which calls back
 * into these Visit methods, so nesting is handled by recursion.
 */
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace GarmeFen.Core.Security
{
    public class StringifyPermissionActionConstraintVisitor : IPermissionActionConstraintVisitor<string>
    {
        public string Visit(IPermissionActionConstraint constraint)
        {
            return constraint.PermissionActions.Select(a => a.GetLocalized()).Join(", ");
        }

        public string Visit(IPermissionActionConstraintGroup constraintGroup)
        {
            string str;
            // Evaluated once for the group so that no child of a one-child group gets wrapped.
            var groupHasSingleChild = constraintGroup.Constraints.Count() == 1;
            switch (constraintGroup.Operator)
            {
                case LogicalOperator.And:
                    {
                        str = StringifyChildConstraints(constraintGroup, groupHasSingleChild, LogicalOperatorText.LogicalOperator_And);
                        break;
                    }

                case LogicalOperator.Or:
                    {
                        str = StringifyChildConstraints(constraintGroup, groupHasSingleChild, LogicalOperatorText.LogicalOperator_Or);
                        break;
                    }

                default:
                    {
                        // Operators other than And and Or throw instead of producing text.
                        throw new System.ArgumentOutOfRangeException();
                    }
            }

            // The group's own text is wrapped only if it is not blank and a direct child is a
            // group; groups holding only leaf constraints stay unwrapped.
            if (str.IsNotEmptyOrWhiteSpace() && constraintGroup.Constraints.OfType<IPermissionActionConstraintGroup>().Any())
            {
                return str.SurroundWith();
            }

            return str;
        }

        private string StringifyChildConstraints(IPermissionActionConstraintGroup constraintGroup, bool groupHasSingleChild, string separator)
        {
            return constraintGroup.Constraints.Select(c =>
            {
                var valueStr = c.Accept(this);
                // Example: in an Or group with children holding actions Read and Write, and
                // Delete, the first child's text is wrapped and the second's is not, because only
                // the first has more than one action.
                if (!groupHasSingleChild && c.PermissionActions.Count() > 1)
                {
                    valueStr = valueStr.SurroundWith();
                }

                return valueStr;
            }).Join(" " + separator + " ");
        }
    }
}
