/*
 * Model for a print error page: a fixed troubleshooting image and the message.
 */
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Models;

public class PrintErrorModel(string message)
{
    public ContentPath ImagePath => PortalContent.Pages_Diagnostics_TroubleshootError_svg;
    public string ErrorMessage { get; private set; } = message;
}
