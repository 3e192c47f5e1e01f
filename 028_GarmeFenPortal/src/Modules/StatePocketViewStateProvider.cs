/*
 * Finds or builds the view state for a state pocket and keeps it in a view-state repository under
 * a key derived from the pocket key. GetOrCreate first checks that the pocket exists in the
 * session, then, under the pocket's mutex, loads a stored state or creates one from the pocket's
 * resource reference. A disposer stored in the pocket deletes the repository entry when the pocket
 * is disposed.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules;

/// <summary>
/// IStatePocketViewStateProvider that creates ViewState instance inside of state pocket.
/// </summary>
public class StatePocketViewStateProvider : IStatePocketViewStateProvider {
	private readonly IResourceViewStateFactory _viewStateFactory;
	private readonly IViewStateRepository _viewStateRepository;

	public StatePocketViewStateProvider(IResourceViewStateFactory viewStateFactory,
		IViewStateRepository viewStateRepository) {
		_viewStateFactory = viewStateFactory;
		_viewStateRepository = viewStateRepository;
	}

	/// <inheritdoc />
	public IViewState GetOrCreate(string statePocketKey) {
		if ( statePocketKey == null ) {
			return new NullViewState();
		}

		IStatePocket statePocket = StaticStatePocketProvider.GetOrCreate(statePocketKey);

		if ( !statePocket.ExistsInSession() ) {
			return new NullViewState();
		}

		// The lock makes load-then-create atomic, so two concurrent requests for one pocket cannot
		// both create and save a view state.
		lock ( statePocket.Mutex ) {
			return GetExistingViewState(statePocket) ?? CreateAndStoreViewState(statePocket);
		}
	}

	/// <inheritdoc />
	public IViewState GetExistingViewState(IStatePocket statePocket) {
		return _viewStateRepository.Load(StatePocketViewStateKey(statePocket.StatePocketKey));
	}

	private IViewState CreateAndStoreViewState(IStatePocket statePocket) {
		// Without a resource reference there is nothing to build from, so a null view state is
		// returned and nothing is saved, and the next call tries again.
		IResourceReference resourceReference = statePocket[ResourceSessionExtensions.ResourceReferenceSessionKey] as IResourceReference;
		if ( resourceReference == null ) {
			return new NullViewState();
		}

		if ( !resourceReference.ResourceExists ) {
			// A missing resource still yields a view state, wrapping a NullResource under an empty
			// key, but it is neither saved nor tracked for disposal.
			return new ResourceViewState<NullResource>(new NullResource(), new ViewStateKey(string.Empty));
		}

		ViewStateKey statePocketViewStateKey = StatePocketViewStateKey(statePocket.StatePocketKey);
		IResourceViewState viewState = _viewStateFactory.CreateForStatePocket(resourceReference.ResourceForWrite, statePocketViewStateKey, statePocket.StatePocketKey);

		viewState.ThemeOverrides.AddTheme(statePocket.GetThemeOverrides());

		_viewStateRepository.Save(viewState);
		// The disposer is stored under the same key as the saved state, which ties repository
		// cleanup to the pocket's lifetime.
		statePocket[statePocketViewStateKey] = new ViewStateDisposer(_viewStateRepository, statePocketViewStateKey);

		return viewState;
	}

	/// <inheritdoc />
	public void ClearViewState(IStatePocket statePocket) {
		if ( statePocket[ResourceSessionExtensions.ResourceReferenceSessionKey] is not IResourceReference resourceReference ||
				!resourceReference.ResourceExists ) {
			return;
		}

		ViewStateKey stateProcketViewStateKey = StatePocketViewStateKey(statePocket.StatePocketKey);

		statePocket.Remove(stateProcketViewStateKey);
	}

	private static ViewStateKey StatePocketViewStateKey(string statePocketKey) {
		// For example, pocket key abc gives the view-state key StatePocketViewStateabc.
		return new ViewStateKey("StatePocketViewState" + statePocketKey);
	}

	/// <summary>
	/// Helper class to cleanup anything that needs to be cleaned up when the state pocket is disposed.
	/// </summary>
	private class ViewStateDisposer : INotifyStatePocketDisposed {
		private readonly IViewStateRepository _viewStateRepository;
		private readonly ViewStateKey _viewStateKey;

		public ViewStateDisposer(IViewStateRepository viewStateRepository, ViewStateKey viewStateKey) {
			_viewStateRepository = viewStateRepository;
			_viewStateKey = viewStateKey;
		}

		public void Dispose() {
			_viewStateRepository.Delete(_viewStateKey);
		}
	}
}
