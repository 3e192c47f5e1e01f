/*
 * Supplies publication rule type metadata: schema versions, localized type name and permission
 * requirements.
 */
using System;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Query;

namespace GarmeFen.Resources.PublicationRules;

public class PublicationRuleTypeInfo : ResourceTypeInfo
{
	public override Version CurrentSchemaVersion => new( 11, 0 );

	/// <summary>
	/// Only stored schemas from 10.0 upward can be upgraded to the current 11.0.
	/// </summary>
	public override Version MinimumUpgradableSchemaVersion => new( 10, 0 );

	public override string LocalizedName => ResourceText.TypeName_PublicationRule;

	public override PermissionRequirements PermissionRequirements => new PublicationPermissionRequirements();
}
