/*
 * Distinct from the MVC IController: it exposes a state pocket plus server commands that take one
 * argument string.
 */
using System.Web;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controls
{
	public interface IController
	{
		IStatePocket StatePocket { get; }
		void HandleServerCommand(string arguments);
	}
}
