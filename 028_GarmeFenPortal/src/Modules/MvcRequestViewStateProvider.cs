/*
 * Finds or creates the view state for one request. An empty view state key leads to a state
 * pocket, or else to a NullViewState. Otherwise the repository is tried first, and only a miss
 * leads to creation. Creation is serialised per key through a shared mutex dictionary, checks that
 * the request may still create the view state, loads the resource for write and saves the new view
 * state. The class is registered as a single instance, so the dictionary is shared by all
 * requests.
 */
using System;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.ViewStates;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules
{
    [SingleInstance(As = new Type[] { typeof(IMvcRequestViewStateProvider) })]
    public class MvcRequestViewStateProvider 
        :IMvcRequestViewStateProvider
    {
        private readonly IResourceViewStateFactory _viewStateFactory;
        private readonly ISecureResourceService _resourceService;
        private readonly IStatePocketViewStateProviderFactory _statePocketViewStateProviderFactory;
        private readonly IUserProvider _userProvider;
        private readonly ILogger _logger;

        // Holds one lock object per view state key while a creation is in progress. An entry is
        // added when a request misses the repository, and removed only once creation succeeds.
        private readonly System.Collections.Concurrent.ConcurrentDictionary<string, object> _viewStateCreationMutexes;

        public MvcRequestViewStateProvider(
            IResourceViewStateFactory viewStateFactory,
            ISecureResourceService resourceService,
            IStatePocketViewStateProviderFactory statePocketViewStateProviderFactory,
            IUserProvider userProvider,
            ILogger logger)
        {
            this._viewStateFactory = viewStateFactory;
            this._resourceService = resourceService;
            this._statePocketViewStateProviderFactory = statePocketViewStateProviderFactory;
            this._userProvider = userProvider;
            this._logger = logger;
            this._viewStateCreationMutexes = new System.Collections.Concurrent.ConcurrentDictionary<string, object>();
        }

        // With key empty and pocket key "p1", this returns the pocket provider's view state for
        // "p1". With both keys empty, it returns a NullViewState. With key "k", it loads "k" and
        // creates it only if the load returns null.
        public IViewState GetViewState(RequestViewStateInfo viewStateInfo, IViewStateRepository viewStateRepository, Type controllerType)
        {                      
            if (viewStateInfo.ViewStateKey.IsEmpty()) {
                if (viewStateInfo.StatePocketKey.IsNotEmpty()) {                    
                    return this._statePocketViewStateProviderFactory.Create(viewStateRepository).GetOrCreate(viewStateInfo.StatePocketKey);
                } else {
                    return new NullViewState();
                }                                
            }
            // The first load takes no lock, so a request whose view state already exists never
            // touches the mutex dictionary.
            return ExistingViewState(viewStateInfo, viewStateRepository) 
                ?? NewViewState(viewStateInfo, viewStateRepository, controllerType);
        }

        private static IViewState ExistingViewState(RequestViewStateInfo viewStateInfo, IViewStateRepository viewStateRepository)
        {
            return viewStateRepository.Load(viewStateInfo.ViewStateKey);
        }

        private IViewState NewViewState(RequestViewStateInfo viewStateInfo, IViewStateRepository viewStateRepository, Type controllerType)
        {            
            IViewState viewState;
            // Allow creation of a single concurrent view state for a particular view state key, primarily for crawlers which
            // quickly load views to check them which can cause large amounts of repeated resource data loading
            lock 
                (_viewStateCreationMutexes.GetOrAdd(viewStateInfo.ViewStateKey, 
                    new System.Func<string, object>(
                        (string _) => new object()
                    )
                )
            )
            {
                // Checked again under the lock: a request that waited on the same mutex finds the
                // view state the first request saved, and returns it instead of loading the
                // resource again.
                viewState = ExistingViewState(viewStateInfo, viewStateRepository);
                if (viewState != null) {
                    return viewState;
                }
                // If this throws, TryRemove below is not reached, and the key's lock object stays
                // in the dictionary.
                viewState = CreateNewViewState(viewStateInfo, viewStateRepository, controllerType);
                object ignored = null;
                // Removal keeps the dictionary from growing with every key. Threads already
                // waiting still hold the same object. Later requests load the saved view state
                // before ever reaching the lock.
                _viewStateCreationMutexes.TryRemove(viewStateInfo.ViewStateKey, out ignored);
            }   
            return viewState;
        }

        private IViewState CreateNewViewState(RequestViewStateInfo viewStateInfo, IViewStateRepository viewStateRepository, Type controllerType)
        {
            EnsureCanCreateViewState(viewStateInfo, controllerType);
            // ResourceId.Value throws InvalidOperationException when the id has no value, and the
            // cast throws if the user is not a SecurityPrincipal. A null resource becomes
            // SessionExpiredException.
            var resource = this._resourceService.GetResourceForWrite(viewStateInfo.ResourceId.Value, (SecurityPrincipal)this._userProvider.User) 
                ?? throw new SessionExpiredException();

            var result = _viewStateFactory.Create(resource, viewStateInfo.ViewStateKey);            
            // Saving before returning is what lets the re-check under the lock and later loads
            // find this view state.
            viewStateRepository.Save(result);
            return result;
        }

        private void EnsureCanCreateViewState(RequestViewStateInfo viewStateInfo, Type controllerType)
        {
            // The user has removed this view state, and
            // this is not a data refresh request            
            if (!viewStateInfo.CanCreateViewState(controllerType)) {
                // Logged only at debug level, with the whole info attached as a property that is
                // not destructured. The caller then gets the same SessionExpiredException as for a
                // missing resource.
                this._logger
                    .ForContext("ViewStateInfo", viewStateInfo, false)
                    .Debug("Request for removed ViewState {ViewStateKey}", viewStateInfo.ViewStateKey);
                
                throw new SessionExpiredException();
            }
        }
    }
}
