/*
 * Describes the calculated member resource type to the resource framework. Stored schema versions
 * from 5.0 up to the current 7.0 can be upgraded, access requires View or Read, and the type is a
 * container for calculated members and named sets.
 */
using System;
using System.Collections.Generic;

using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Query.QueryParts.CalculatedMembers;



namespace Pelvazo.Query.QueryParts





{
    public class PelvazoCalculatedMemberTypeInfo : ResourceTypeInfo
    {
        public override Version CurrentSchemaVersion => new Version(7, 0);

        public override Version MinimumUpgradableSchemaVersion => new Version(5, 0);

        public override string LocalizedName => CalculatedMemberText.TypeName_CalculatedMember;

        public override bool IsContainer => true;

        /// <summary>
        /// Either action is enough, because the two constraints are joined with Or.
        /// </summary>
        public override PermissionRequirements PermissionRequirements => new DesignerOnlyResourceTypePermissionRequirements(
            new PermissionActionConstraintGroup(LogicalOperator.Or, new[] {
                new PermissionActionConstraint(ResourceDesignPermissionAction.View),
                new PermissionActionConstraint(ResourceDesignPermissionAction.Read)
            })
        );

        public override IEnumerable<Type> AllowedChildrenTypes
        {
            get
            {
                yield return typeof (PelvazoCalculatedMember);
                yield return typeof (PelvazoNamedSet);
            }
        }

        /// <summary>
        /// The first step, from 5.0 to 6.0, rewrites localizable strings in the XML. Its reverse
        /// direction throws NotSupportedException, so that step cannot be undone. The other step is
        /// handled by PelvazoCalculatedMemberV7Upgrade.
        /// </summary>
        public override IEnumerable<IResourceUpgrade> Upgrades => new IResourceUpgrade[] {
            new BasicResourceUpgrade(
                new Version(5, 0),
                new Version(6, 0),
                (xml, _) => LocalizableStringBackwardsCompatibility.UpgradeLocalizableStrings(xml),
                (_, _) => throw new NotSupportedException()
                ),
            new PelvazoCalculatedMemberV7Upgrade()
            
        };
    }
}
