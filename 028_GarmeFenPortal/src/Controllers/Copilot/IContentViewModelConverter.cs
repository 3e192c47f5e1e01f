/*
 * Converts core IContent into a ContentViewModel and reads PelvazoLinkInfo out of a content
 * string.
 */
using GarmeFen.Core.Copilot;

namespace GarmeFen.Portal.Controllers.Copilot;

public interface IContentViewModelConverter
{
    ContentViewModel ToViewModel(IContent content);
    PelvazoLinkInfo FindPelvazoLink(string content);
}
