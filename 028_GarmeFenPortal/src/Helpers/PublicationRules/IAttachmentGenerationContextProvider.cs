/*
 * Internal builder of an AttachmentGenerationContext from its config object.
 */
using GarmeFen.Resources.PublicationRules;

namespace GarmeFen.Portal.Helpers.PublicationRules;

internal interface IAttachmentGenerationContextProvider
{
    AttachmentGenerationContext GetContext(AttachmentGenerationContextConfig config);
}
