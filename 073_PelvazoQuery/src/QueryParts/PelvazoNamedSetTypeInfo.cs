/*
 * Describes the named-set resource type: the schema versions it is saved at and upgraded from, its
 * localized name, and the design permissions needed to work with it.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Query.QueryParts.NamedSets;

namespace Pelvazo.Query.QueryParts
{
	public class PelvazoNamedSetTypeInfo : ResourceTypeInfo
	{
		public override Version CurrentSchemaVersion
		{
			// Named sets are saved at 8.0; stored versions from 7.0 up to this can be upgraded.
			get { return new Version(8, 0); }
		}

		public override Version MinimumUpgradableSchemaVersion
		{
			get { return new Version(7, 0); }
		}

		public override string LocalizedName
		{
			get { return NamedSetText.TypeName_NamedSet; }
		}

		public override PermissionRequirements PermissionRequirements
		{
			get
			{
				// Because the group uses Or, either the Create permission or the DesignNamedSets
				// permission is enough.
				return new DesignerOnlyResourceTypePermissionRequirements(
					new PermissionActionConstraintGroup(LogicalOperator.Or, new IPermissionActionConstraint[]
					{
						new PermissionActionConstraint(new Enum[] { ResourceDesignPermissionAction.Create }),
						new PermissionActionConstraint(new Enum[] { ResourceDesignPermissionAction.DesignNamedSets })
					}));
			}
		}
	}
}
