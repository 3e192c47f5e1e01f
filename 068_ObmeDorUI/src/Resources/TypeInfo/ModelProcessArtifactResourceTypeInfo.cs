/*
 * Describes a hidden model resource type that cannot be exported, pasted or placed at top level,
 * and may only sit inside a ModelResource. It requires data modeling permissions, reports schema
 * version 2018.0 and accepts versions from 2015.0.0 up, and it declares no upgrade steps of its
 * own.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelProcessArtifactResourceTypeInfo;

namespace ObmeDor.UI.Resources.TypeInfo
{
	public class ModelProcessArtifactResourceTypeInfo : ResourceTypeInfo
	{
		public override Version CurrentSchemaVersion
		{
			// A new Version is built on each get, but Version compares by value, so callers see
			// equal results.
			get { return new Version("2018.0"); }
		}

		public override Version MinimumUpgradableSchemaVersion
		{
			get { return new Version(2015, 0, 0); }
		}

		public override string LocalizedName
		{
			get { return ModelText.Model; }
		}

		public override bool IsVisible
		{
			get { return false; }
		}

		public override bool IsExportable
		{
			get { return false; }
		}

		public override bool CanBePasted
		{
			get { return false; }
		}

		public override bool CanBeTopLevelResource
		{
			get { return false; }
		}

		public override IEnumerable<Type> AllowedContainerTypes
		{
			get { yield return typeof(ModelResource); }
		}

		public override PermissionRequirements PermissionRequirements
		{
			get { return new DataModelingPermissionRequirements(); }
		}
	}
}
