using System;
using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Resources.DataSources;

/// <summary>
/// Metadata to be returned from decorated model assignment operations.
/// </summary>
public interface IRequiresAModelServer
{
	/// <summary>
	/// Gets the model servers name.
	/// </summary>
	LocalizableString CurrentModelServerName { get; }

	/// <summary>
	/// Gets the model servers id.
	/// </summary>
	Guid? ModelServerId { get; }

	/// <summary>
	/// Sets the new value for the model server.
	/// </summary>
	void RemapModelServer(Guid newServerResourceId);
}
