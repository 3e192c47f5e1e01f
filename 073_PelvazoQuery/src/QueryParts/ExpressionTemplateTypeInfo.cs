/*
 * Registers expression templates as a resource type. It gives schema version 6.0 as current and
 * 4.0 as the oldest it can upgrade, a localized display name, and a designer-only permission rule.
 * UpgradeToV5 adds an IsHtml element holding true to a resource's XML.
 */
using System.Xml.Linq;

namespace Pelvazo.Query.QueryParts
{
    using GarmeFen.Core.Localization;
    using GarmeFen.Core.Resources;
    using Pelvazo.Query.QueryParts.ExpressionTemplates;
    using GarmeFen.Core.Security;

    public class ExpressionTemplateTypeInfo : ResourceTypeInfo
    {
        public override System.Version CurrentSchemaVersion { get { return new System.Version(6, 0); } }

        public override System.Version MinimumUpgradableSchemaVersion { get { return new System.Version(4, 0); } }

        public override string LocalizedName { get { return ExpressionTemplateText.ExpressionTemplate; } }

        public override PermissionRequirements PermissionRequirements
        {
            get
            {
                // The Or group means either the create or the modify action alone satisfies the
                // requirement. A new requirement object is built on each read.
                return new DesignerOnlyResourceTypePermissionRequirements(
                    new PermissionActionConstraintGroup(LogicalOperator.Or,
                        new PermissionActionConstraint(ResourceDesignPermissionAction.CreateResources),
                        new PermissionActionConstraint(ResourceDesignPermissionAction.ModifyResources)));
            }
        }

        private static void UpgradeToV5(XElement resourceXml)
        {
            resourceXml.Add(new XElement(XName.Get("IsHtml"), true));
        }
    }
}
