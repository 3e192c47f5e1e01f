using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37P2;

/// <summary>
/// This is an upgrader which gets executed when deserializing/upgrading legacy Resources with MsSqlServerConnectionInfo class.
/// Upgrader will upgrade from version 2016P0R37P1 to version 2016P0R37P2 by adding setup comands which are normally added by SQL agent jobs. 
/// </summary>
public abstract class FromV2016P0R37P1SqlSetupCommandsUpgraderBase : IJObjectUpgrader, IJObjectUpgradeTransform
{
	public abstract Version FromVersion { get; }
	public abstract Version ToVersion { get; }

	/// <summary>
	/// Only sets SetupCommands when the property is absent or null. An existing value, including an
	/// empty string, is kept.
	/// </summary>
	public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
	{
		// set individual settings in order that they are set in agent jobs so result is identical
		if (json["SetupCommands"] is null)
			json["SetupCommands"] = "SET DEADLOCK_PRIORITY LOW;";
	}

	public bool CanUpgrade(string qualifiedClassName)
	{
		return qualifiedClassName == "ObmeDor.MsSqlServer.MsSqlServerConnectionInfo, ObmeDor.MsSqlServer";
	}

	public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
	{
		throw new NotImplementedException();
	}
}

/// <summary>
/// A concrete step for the R37P1 to R37P2 range. The base holds the shared logic, so other version
/// pairs can reuse it by overriding only FromVersion and ToVersion.
/// </summary>
public class FromV2016P0R37P1SqlSetupCommandsUpgrader 
	: FromV2016P0R37P1SqlSetupCommandsUpgraderBase
{
	public override Version FromVersion => LegacyModellerVersion.V2016P0R37P1;
	public override Version ToVersion => LegacyModellerVersion.V2016P0R37P2;
}
