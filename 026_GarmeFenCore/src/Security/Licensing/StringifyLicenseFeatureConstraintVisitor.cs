/*
 * Renders a license feature constraint tree as text using the visitor pattern. A leaf lists its
 * features joined by commas, and a group joins its children's text with a localized And or Or
 * word. Each child is rendered by calling its Accept, which dispatches back into one of the two
 * Visit methods, so the whole tree is walked recursively.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace GarmeFen.Core.Security.Licensing
{
    public class StringifyLicenseFeatureConstraintVisitor : ILicenseFeatureConstraintVisitor<string>
    {
        public string Visit(ILicenseFeatureConstraint constraint)
        {
            return constraint.LicenseFeatures.Join(", ");
        }

        public string Visit(ILicenseFeatureConstraintGroup constraintGroup)
        {
            string str;
            // Counted once per group and passed down, so children of a one-child group are never
            // wrapped.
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
                        // Any operator other than And or Or is rejected instead of rendered.
                        throw new System.ArgumentOutOfRangeException();
                    }
            }

            // Wraps the group's whole text only when it is not blank and at least one direct child
            // is itself a group; a group of plain constraints returns unwrapped.
            if (str.IsNotEmptyOrWhiteSpace() && constraintGroup.Constraints.OfType<ILicenseFeatureConstraintGroup>().Any())
            {
                return str.SurroundWith();
            }

            return str;
        }

        private string StringifyChildConstraints(ILicenseFeatureConstraintGroup constraintGroup, bool groupHasSingleChild, string separator)
        {
            return constraintGroup.Constraints.Select(c =>
            {
                var valueStr = c.Accept(this);
                // Example: in an And group of two children, one with features A and B and one with
                // C, the first child is wrapped with SurroundWith and the second is not.
                if (!groupHasSingleChild && c.LicenseFeatures.Count() > 1)
                {
                    valueStr = valueStr.SurroundWith();
                }

                return valueStr;
            }).Join(" " + separator + " ");
        }
    }
}
