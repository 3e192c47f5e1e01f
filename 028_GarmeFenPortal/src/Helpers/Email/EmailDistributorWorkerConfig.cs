/*
 * Holds everything one distribution run needs: the recipients, the sender, the subject, the
 * rich-text message, the resource to attach and the file format for that attachment.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Portal.Helpers.Email
{
  public record EmailDistributorWorkerConfig(
    IReadOnlyCollection<FinalRecipient> Recipients, 
    User From,
    string Subject, 
    RichTextObject Message,
    IResourceReference ResourceReference, FileFormat FileFormat);
}
