/*
 * Creates a processing module for one queued publication and passes along the injected messenger
 * factory.
 */
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Resources.PublicationRules;

namespace GarmeFen.Portal.Helpers.PublicationRules;

public class PublicationProcessingModuleFactory(IMessengerFactory messengerFactory) {
	public PublicationProcessingModule Create(IQueuedPublication queuedPublication) {
		return new PublicationProcessingModule(messengerFactory, queuedPublication);
	}
}
