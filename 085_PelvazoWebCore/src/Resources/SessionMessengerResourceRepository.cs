/*
 * Wraps a logging resource repository so that each create, save, save-as, replace, move and delete
 * also sends client events through the session message sender. Each save-like method calls the
 * inner repository first and then SendSavedEvents, passing the Id and ParentId the resource had
 * before the call wherever the operation can change them. Delete reverses part of this order:
 * descendants and custom deleted events are collected before the inner delete runs, and the events
 * are sent only after it returns. A view-info type with empty style sheet lists is also declared
 * here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.ClientMessaging;
using Pelvazo.Web.Core.Models;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Utilities;

namespace Pelvazo.Web.Core.Resources
{
    using Pelvazo.Web.Core.Api;

    /// <summary>
    /// Registered with Autofac as one instance per lifetime scope, exposed only through
    /// ISessionMessengerResourceRepository.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] {typeof(ISessionMessengerResourceRepository)})]
    public class SessionMessengerResourceRepository : ISessionMessengerResourceRepository
    {
        private readonly ILoggingResourceRepository resourceRepository;
        readonly ISessionMessageSender messageSender;
        private readonly IResourceIconProvider iconProvider;
        private readonly IInsecureResourceService insecureResourceService;
        private readonly IResourceTypeInfoManager resourceTypes;

        public SessionMessengerResourceRepository(
            ILoggingResourceRepository resourceRepository, 
            ISessionMessageSender messageSender, 
            IResourceIconProvider iconProvider, 
            IInsecureResourceService insecureResourceService, IResourceTypeInfoManager resourceTypes)
        {
            this.resourceRepository = resourceRepository;
            this.messageSender = messageSender;
            this.iconProvider = iconProvider;
            this.insecureResourceService = insecureResourceService;
            this.resourceTypes = resourceTypes;
        }

        public void SystemCreate(Resource resource)
        {
            resourceRepository.SystemCreate(resource);
            // Events are sent only after the inner call returns, so an exception from the
            // repository means no event is sent.
            SendSavedEvents(resource, SaveType.Create, resource.Id, resource.ParentId);
        }

        public void Create(Resource resource)
        {
            resourceRepository.Create(resource);
            SendSavedEvents(resource, SaveType.Create, resource.Id, resource.ParentId);
        }

        public ResourceOperation SaveOrCreate(Resource resource, ResourceRevision revision = ResourceRevision.CreateNew)
        {
            ResourceOperation operation = resourceRepository.SaveOrCreate(resource, revision);

            // Only a Create result is reported as Create; any other operation value is reported as
            // Save.
            SendSavedEvents(resource, operation == ResourceOperation.Create ? SaveType.Create : SaveType.Save, resource.Id, resource.ParentId);

            return operation;
        }

        public void SystemSave(Resource resource, ResourceRevision revision = ResourceRevision.CreateNew)
        {
            resourceRepository.SystemSave(resource, revision);
            SendSavedEvents(resource, SaveType.Save, resource.Id, resource.ParentId);
        }

        public RemapResult SaveAs(Resource resource, Guid destinationFolderId, string newName, string newDescription)
        {
            // Id and ParentId are read before SaveAs so the event carries the values from before
            // the call, even if SaveAs changes them on the object.
            Guid originalId = resource.Id;
            Guid originalParentId = resource.ParentId;

            RemapResult remapResult = resourceRepository.SaveAs(resource, destinationFolderId, newName, newDescription);

            SendSavedEvents(resource, SaveType.SaveAs, originalId, originalParentId);

            return remapResult;
        }

        public void ReplaceResource(Resource resource, Resource toBeReplaced)
        {
            // Only the Id is captured here; the ParentId in the event is read after the replace.
            Guid originalId = resource.Id;

            resourceRepository.ReplaceResource(resource, toBeReplaced);

            SendSavedEvents(resource, SaveType.SaveAs, originalId, resource.ParentId);
        }

        public ResourceOperation SystemSaveOrCreate(Resource resource)
        {
            ResourceOperation operation = resourceRepository.SystemSaveOrCreate(resource);

            SendSavedEvents(resource, operation == ResourceOperation.Create ? SaveType.Create : SaveType.Save, resource.Id, resource.ParentId);

            return operation;
        }

        public void SystemMove(Resource resource, Resource parent)
        {
            // The old parent is captured so the event reports where the resource moved from, while
            // the Id stays the same.
            Guid originalParentId = resource.ParentId;

            resourceRepository.SystemMove(resource, parent);

            SendSavedEvents(resource, SaveType.Save, resource.Id, originalParentId);
        }

        // Sends the standard saved event, with the icon URL for the resource's properties, and
        // then, only if the resource implements ISendCustomEvents, its own saved event as well.
        private void SendSavedEvents(Resource resource, SaveType saveType, Guid originalId, Guid originalParentId)
        {
            var iconUrl = iconProvider.GetIconUrl(resource.Properties);
            messageSender.SendEvent(new ResourceSavedEvent(resource.Properties, saveType, originalId, originalParentId, iconUrl));

            resource.IfIs<ISendCustomEvents>(ce => messageSender.SendEvent(ce.SavedEvent()));
        }

        public void Delete(Resource resource)
        {
            Delete(resource.Properties);
        }

        public void Delete(ResourceProperties resourceProperties)
        {
            // Materialized so the descendant search runs once, before the delete, and the same
            // array feeds both event builders.
            ResourceProperties[] descendantProperties = 
                insecureResourceService.SearchDescendantResourceProperties(resourceProperties.Id).ToArray();

            // ToArray forces both lazy sequences, including the lookups in CustomDeleteEvents, to
            // run now, before the inner delete removes the resources.
            IClientEvent[] deletedEvents = 
                RegularDeleteEvents(resourceProperties, descendantProperties)
                    .Concat(CustomDeleteEvents(resourceProperties, descendantProperties)).ToArray();

            resourceRepository.Delete(resourceProperties);

            foreach (IClientEvent clientEvent in deletedEvents)
            {
                messageSender.SendEvent(clientEvent);
            }
        }

        // Descendants come first and the deleted resource comes last; a folder with two children
        // yields three events, with the folder's event third.
        private static IEnumerable<ResourceDeletedEvent> RegularDeleteEvents(ResourceProperties resourceProperties, IEnumerable<ResourceProperties> descendantProperties)
        {
            return descendantProperties
                .Select(p => new ResourceDeletedEvent(p))
                .Append(new ResourceDeletedEvent(resourceProperties));
        }

        private IEnumerable<IClientEvent> CustomDeleteEvents(ResourceProperties resourceProperties, IEnumerable<ResourceProperties> descendantProperties)
        {
            // The full resource is loaded only when its type implements ISendCustomEvents;
            // otherwise no lookup happens.
            IReadOnlyList<Resource> resources = HasCustomEvents(resourceProperties) ? insecureResourceService.GetResourceForRead(resourceProperties.Id).ToEnumerableOrEmpty() : Array.Empty<Resource>();
            // Descendant resources are searched only if at least one descendant type qualifies,
            // and the filter limits the search to types derived from ISendCustomEvents.
            IEnumerable<Resource> descendants = descendantProperties.Any(HasCustomEvents) ? insecureResourceService.SearchDescendantResources(resourceProperties.Id, new DerivedResourceTypesFilter(resourceTypes, typeof(ISendCustomEvents))) : Array.Empty<Resource>();

            // The root resource's events come before the descendants' events, and NotNull is
            // applied to the DeletedEvent results.
            return resources
                .Concat(descendants)
                .OfType<ISendCustomEvents>()
                .Select(r => r.DeletedEvent())
                .NotNull();
        }

        private bool HasCustomEvents(ResourceProperties p)
        {
            // Looks up the type registered for the resource type, so derived types and
            // implementing classes also count.
            return typeof(ISendCustomEvents).IsAssignableFrom(resourceTypes.GetType(p.ResourceType));
        }
    }

    /// <summary>
    /// An IResourceViewInfo whose style sheet properties both return an empty sequence rather than
    /// null.
    /// </summary>
    public class NullResourceViewInfo : IResourceViewInfo
    {
        public IEnumerable<string> ResourceStyleSheets
        {
            get { yield break; }
        }

        public IEnumerable<string> PrintStyleSheets
        {
            get { yield break; }
        }
    }
}
