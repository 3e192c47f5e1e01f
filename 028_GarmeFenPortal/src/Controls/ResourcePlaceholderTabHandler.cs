/*
 * Holds the generic server logic for the tabs of a resource placeholder: adding resources dropped
 * from the template explorer, reordering tabs, and removing tabs dropped on the bin. Each
 * operation edits the tab-model list that a subclass exposes for the owning resource and answers
 * with an ActionCollection of client actions. Subclasses supply the model-to-reference mapping,
 * the rule for which resources may be dropped, and the error texts. Every successful change also
 * appends OnStateChangedActions, which by default mark the page unsaved.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Presentation;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls
{
	public abstract class ResourcePlaceholderTabHandler<TCellSetResourceType, TTabResourceType, TTabModel> where TTabResourceType : Resource
	{
		private readonly IResourcePlaceholderTabRenderer _resourcePlaceholderTabRenderer;

		protected abstract string ResourceIsAlreadyOnPlaceholderMessage { get; }
		protected abstract string InvalidResourceTypeMessage { get; }

		protected abstract IList<TTabModel> GetTabModels(TCellSetResourceType resource);
		protected abstract ResourceReference<TTabResourceType> GetTabResourceReference(TTabModel tabModel);
		protected abstract TTabModel CreateNewModel(Resource resource);

		protected abstract bool CanBeDropped(Resource resource);

		protected ResourcePlaceholderTabHandler(IResourcePlaceholderTabRenderer resourcePlaceholderTabRenderer)
		{
			_resourcePlaceholderTabRenderer = resourcePlaceholderTabRenderer;
		}

		public ActionCollection TabDrop(TabDropInfo tabDropInfo, TCellSetResourceType resource)
		{
			// A drag from the explorer adds tabs and a drag of an existing tab reorders it; any
			// other source throws InvalidOperationException.
			switch (tabDropInfo.Source)
			{
				case TabDropSource.Tab:
					return TabReorder(tabDropInfo, resource);
				case TabDropSource.TemplateExplorer:
					return ResourceDrop(tabDropInfo, resource);
				default:
					throw new System.InvalidOperationException();
			}
		}

		private ActionCollection TabReorder(TabDropInfo dropInfo, TCellSetResourceType resource)
		{
			var response = new ActionCollection();
			var resourceReferences = GetTabModels(resource);
			// The dragged tab is removed before the drop index is computed, so a Tab target's
			// index is taken in the shortened list. Example: with [A,B,C] and A dropped after C,
			// removing A leaves [B,C]; C is at index 1 and a non-head drop gives 2, so inserting
			// yields [B,C,A].
			var draggedTab = RemoveDraggedTab(dropInfo, resourceReferences);
			var dropIndex = GetDropIndex(dropInfo, resourceReferences);
			resourceReferences.Insert(dropIndex, draggedTab);

			// The client receives the complete new order of resource ids, not just the moved tab.
			var moveTabsInfo = new MoveTabsInfo(dropInfo.TargetPlaceholderClientId, dropInfo.TargetPlaceholderId, resourceReferences.Select(model => GetTabResourceReference(model).Id));
			response.Add(ClientAction.MoveTabAction, moveTabsInfo);

			OnStateChangedActions.ForEach(kvp => response.Add(kvp.Key, kvp.Value));
			return response;
		}

		private TTabModel RemoveDraggedTab(IDropInfo dropInfo, IList<TTabModel> resourceReferences)
		{
			// Single throws unless the drop carries exactly one source id.
			var index = resourceReferences.IndexOf(model => GetTabResourceReference(model).Id == dropInfo.SourceIds.Single());
			var draggedTab = resourceReferences[index];
			resourceReferences.Remove(draggedTab);
			return draggedTab;
		}

		private ActionCollection ResourceDrop(IResourceDropInfo resourceDropInfo, TCellSetResourceType resource)
		{
			var response = new ActionCollection();
			var droppedResources = resourceDropInfo.ResourceIds.Select(id => new ResourceReference<Resource>(id)).ToList();
			// One resource that cannot be dropped rejects the whole drop before any list is
			// changed.
			if (droppedResources.Any(rr => !CanBeDropped(rr.ResourceForRead)))
			{
				response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(InvalidResourceTypeMessage));
				return response;
			}

			var payload = CreateTabsForNewResources(resourceDropInfo, droppedResources, resource).ToList();
			// An empty payload means every dropped resource was already on the placeholder, or
			// none was dropped; both cases are reported as an error.
			if (payload.Any())
			{
				payload.ForEach(info => response.Add(ClientAction.AddTabAction, info));
				OnStateChangedActions.ForEach(kvp => response.Add(kvp.Key, kvp.Value));
			}
			else
			{
				response.Add(ClientAction.DisplayErrorAction, new DisplayErrorInfo(ResourceIsAlreadyOnPlaceholderMessage));
			}
			return response;
		}

		/// <summary>
		/// The inserts run lazily as the caller enumerates, and ResourceDrop forces them with
		/// ToList.
		/// </summary>
		private IEnumerable<AddTabInfo> CreateTabsForNewResources(IResourceDropInfo resourceDropInfo, IEnumerable<ResourceReference<Resource>> droppedResources, TCellSetResourceType resource)
		{
			var existingModels = GetTabModels(resource);
			// Resources already present as tabs are skipped instead of being added twice.
			var newModels = droppedResources
				.Where(droppedRef => existingModels.All(existingModel => GetTabResourceReference(existingModel).Id != droppedRef.Id))
				.Select(reference => CreateNewModel(reference.ResourceForRead))
				.ToArray();

			// The index is taken once, before any insert, and then advanced for each new model so
			// the new tabs keep the drop order. Example: with [A,B] and C and D dropped on the
			// title, C goes to 0 and D to 1, giving [C,D,A,B].
			var dropIndex = GetDropIndex(resourceDropInfo, existingModels);

			foreach (var newModel in newModels)
			{
				existingModels.Insert(dropIndex, newModel);
				var tabInfo = _resourcePlaceholderTabRenderer.RenderTab(GetTabResourceReference(newModel), resourceDropInfo.TargetPlaceholderId, resourceDropInfo.TargetPlaceholderClientId, dropIndex++);
				yield return tabInfo;
			}
		}

		private int GetDropIndex(IDropInfo dropInfo, IEnumerable<TTabModel> tabModels)
		{
			// A Placeholder drop appends at the end and a Title drop goes first. A Tab drop lands
			// before the target tab when it hits the head and after it otherwise. Any other target
			// falls back to 0.
			var dropIndex = 0;
			switch (dropInfo.TargetType)
			{
				case TabDropTarget.Placeholder:
					dropIndex = tabModels.Count();
					break;
				case TabDropTarget.Title:
					dropIndex = 0;
					break;
				case TabDropTarget.Tab:
					dropIndex = tabModels.IndexOf(model => GetTabResourceReference(model).Id == dropInfo.TargetTabIds.Single());
					if (dropInfo.TargetTabLocation != TabTargetLocation.Head)
					{
						dropIndex++;
					}
					break;
			}
			return dropIndex;
		}

		public ActionCollection BinDrop(TabDropInfo dropInfo, TCellSetResourceType resource)
		{
			var response = new ActionCollection();

			var resourceReferences = GetTabModels(resource);
			// Every model with the dragged id is removed. The remove action carries the source
			// placeholder id, or the Guid default when none was sent.
			resourceReferences.RemoveAll(model => GetTabResourceReference(model).Id == dropInfo.SourceIds.Single());
			
			response.Add(ClientAction.RemoveTabAction, new IdentifyTabInfo(dropInfo.SourceIds.Single(), dropInfo.SourcePlaceholderClientId, dropInfo.SourcePlaceholderId.GetValueOrDefault()));
			OnStateChangedActions.ForEach(kvp => response.Add(kvp.Key, kvp.Value));
			
			return response;
		}

		protected virtual IEnumerable<KeyValuePair<string, object>> OnStateChangedActions
		{
			get
			{
				yield return new KeyValuePair<string, object>(ClientAction.MarkAsUnsavedChangesAction, null);
			}
		}
	}
}
