using Pelvazo.Attributes;
using GarmeFen.Portal.Controls.StatePocket;
using Pelvazo.Collections;
using Pelvazo.Web.Core.StatePocketProvider;

namespace GarmeFen.Portal.Controls
{
	/// <summary>
	/// GetOrCreate creates a missing pocket; other getters return existing ones.
	/// </summary>
	public interface IStatePocketProvider
	{
		IStatePocket GetOrCreateStatePocket(string statePocketKey);
		IStatePocket GetStatePocketSafe(string statePocketKey);
		IStatePocket GetExisting(string statePocketKey);
	}
}
