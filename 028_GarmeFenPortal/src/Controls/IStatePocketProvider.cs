/*
 * Three lookups of a state pocket by key: get-or-create, a safe get, and a get that returns only
 * an existing pocket.
 */
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls
{
	public interface IStatePocketProvider
	{
		IStatePocket GetOrCreateStatePocket(string statePocketKey);
		IStatePocket GetStatePocketSafe(string statePocketKey);
		IStatePocket GetExisting(string statePocketKey);
	}
}
