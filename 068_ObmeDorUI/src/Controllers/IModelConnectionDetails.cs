/*
 * Model connection details, used in TypeScript, that flag an error state.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers {
	[UsedInTypeScript]
	public interface IModelConnectionDetails {
		bool IsInError { get; }
	}
}
