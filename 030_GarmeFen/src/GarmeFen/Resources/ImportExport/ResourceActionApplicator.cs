/*
 * Runs a sequence of resource actions over a set of resources as the system user and saves each
 * resource an action reports as changed. Resources are refreshed from persistence once, up front.
 * The actions then run one after another, each across all resources in parallel within the current
 * web context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using GarmeFen.Core.Caching;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Resolutions;
using Pelvazo.Collections;
using Pelvazo.Collections.Threading;
using Pelvazo.Utilities;
namespace GarmeFen.Resources.ImportExport
{
	public class ResourceActionApplicator : IResourceActionApplicator
	{
		private IResourceRepository _resourceSaver;

		public ResourceActionApplicator(IResourceRepository resourceSaver)
		{
			_resourceSaver = resourceSaver;
		}

		public void ApplyActionsAsSystem(IReadOnlyCollection<IResourceReference> resourceReferences, IProgressTracker progressTracker, params IResourceAction[] actions)
		{
			try
			{
				// One step per action per resource; for example, 4 resources and 2 actions give 8.
				progressTracker.InitializeProgress(resourceReferences.Count * actions.Length);
				resourceReferences.ForEach(delegate(IResourceReference r)
				{
					r.RefreshFromPersistence();
				});
				foreach (IResourceAction action in actions)
				{
					resourceReferences.AsParallelInContext(WebContext.Current).ForAll(delegate(IResourceReference r)
					{
						ApplyActionToResource(action, r, progressTracker);
					});
				}
			}
			catch (AggregateException ex)
			{
				foreach (Exception innerException in ex.InnerExceptions)
				{
					Log.Warning(innerException, "An error occurred while applying resource actions as system");
				}
				// Each inner failure is logged before the rethrow, so the caller still receives
				// the whole aggregate.
				throw;
			}
		}

		private void ApplyActionToResource(IResourceAction action, IResourceReference resourceReference, IProgressTracker progressTracker)
		{
			// Opened per resource on the worker thread running it, covering both the action and
			// the save.
			using (new SystemUserContext())
			{
				if (action.Execute(resourceReference.ResourceForWrite))
				{
					_resourceSaver.SystemSaveOrCreate(resourceReference.ResourceForWrite);
				}
				// Progress advances whether or not the action changed the resource.
				progressTracker.IncrementProgress();
			}
		}
	}
}
