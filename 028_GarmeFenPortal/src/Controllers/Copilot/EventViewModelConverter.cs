/*
 * Converts message events between view-model and domain form in both directions, recursing into
 * each branch's nested events so branch trees of any depth map across.
 */
using GarmeFen.Core.Copilot;

namespace GarmeFen.Portal.Controllers.Copilot;

public static class EventViewModelConverter
{
    public static MessageEvent ToDomain(ConversationMessageEventViewModel viewModel)
    {
        // A null BranchEvents stays null rather than becoming an empty array, and each branch's
        // events convert through this same method.
        var debugConversations = viewModel.BranchEvents?
            .Select(b => new BranchedEvents(
                b.BranchTitle,
                b.SystemPrompt,
                b.Events.Select(ToDomain).ToList()))
            .ToArray();

        // The view model has no field for the third argument, so it is always rebuilt as an empty
        // collection.
        return new MessageEvent(
            MessageViewModelConverter.ToDomain(viewModel.Message),
            viewModel.ReceivedTime,
            [],
            debugConversations);
    }

    public static ConversationMessageEventViewModel ToViewModel(MessageEvent domain)
    {
        return new ConversationMessageEventViewModel
        {
            Message = MessageViewModelConverter.ToViewModel(domain.Message),
            ReceivedTime = domain.ReceivedTime,
            BranchEvents = domain.DebugBranches?
                .Select(b => new BranchedEventsViewModel
                {
                    BranchTitle = b.Title,
                    Events = b.Conversation.Select(ToViewModel).ToArray(),
                    SystemPrompt = b.SystemPrompt,
                })
                .ToArray()
        };
    }
}
