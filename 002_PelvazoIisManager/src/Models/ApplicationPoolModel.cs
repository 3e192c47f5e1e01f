/*
 * Holds an application pool's name, state, identity type and credentials in public, mutable
 * fields.
 */
using Microsoft.Web.Administration;

namespace Pelvazo.IisManager.Models
{
	public class ApplicationPoolModel
	{
		public string Name;
		public ObjectState State;
		public ProcessModelIdentityType IdentityType;
		public string UserName;
		public string Password;
	}
}
