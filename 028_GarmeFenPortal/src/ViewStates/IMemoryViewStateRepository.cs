using GarmeFen.Core;
using GarmeFen.Portal.Controls;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
	/// <summary>
	/// Some small helpers for cacheing Resource view states in our memory cache.
	/// </summary>
	public interface IMemoryViewStateRepository
	{
		/// <summary>Loads a view state.</summary>
		IViewState Load(string key);

		/// <summary>Saves a view state.</summary>
		void Save(string key, IViewState viewState);

		/// <summary>Deletes a view state.</summary>
		void Delete(string key);
	}
}
