using System;

namespace GarmeFen.Core.Resources.DataSources;

/// <summary>
/// Used to create new models.
/// </summary>
public interface IModelServerFactory
{
	/// <summary>
	/// The type CreateDefault produces.
	/// </summary>
	Type DefaultModelServerType { get; }

	/// <summary>
	/// Creates a default model that can be given an operator permission for.
	/// </summary>
	/// <returns>A new model.</returns>
	Resource CreateDefault();
}
