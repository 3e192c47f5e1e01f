/*
 * Applies an enum update to a pipeline's picklist for one model resource, then tells the clients
 * in the caller's session group that the picklist members changed. Every collaborator, including
 * the session id, comes in through the constructor. Execute is the only entry point.
 */
using ObmeDor.UI.Controllers.Helper;
using System;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline;

[UsedInTypeScript]
[PersistsChanges]
[ResourceController]
public class UpdatePipelineEnumCommand : IAsyncCommand
{
    private readonly IPipeline pipeline;
    private readonly IModelResource modelResource;
    private readonly IPicklistUpdater picklistUpdater;
    private readonly IValidationRunner validationRunner;
    private readonly IClientMessageSender messageSender;
    private readonly SessionId sessionId;

    public UpdatePipelineEnumCommand(
        IPipeline pipeline,
        IModelResource modelResource,
        IPicklistUpdater picklistUpdater,
        IValidationRunner validationRunner,
        IClientMessageSender messageSender,
        SessionId sessionId
    )
    {
        this.pipeline = pipeline;
        this.modelResource = modelResource;
        this.picklistUpdater = picklistUpdater;
        this.validationRunner = validationRunner;
        this.messageSender = messageSender;
        this.sessionId = sessionId;
    }

    public async Task Execute()
    {
        // The update runs inside the validation runner and is awaited before the event is sent. If
        // the awaited call throws, the exception propagates and no client is notified.
        await validationRunner.RunAndValidateAsync(() =>
            picklistUpdater.UpdateEnum(modelResource.Id, pipeline, default)
        );
        messageSender.SendEventToSessionGroup(
            sessionId,
            new PicklistMembersUpdatedEvent(modelResource.Id)
        );
    }
}

[UsedInTypeScript]
public class PicklistMembersUpdatedEvent : IClientEvent
{
    /// <summary>
    /// The event carries only the model resource id, so clients learn which resource's picklist
    /// changed.
    /// </summary>
    public PicklistMembersUpdatedEvent(Guid modelResourceId) =>
        ModelResourceId = modelResourceId;

    public Guid ModelResourceId { get; }
}
