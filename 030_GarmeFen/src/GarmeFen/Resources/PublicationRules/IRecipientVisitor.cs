/*
 * Visitor over user, group and email recipients, each visit returning T; covariant in T.
 */
namespace GarmeFen.Resources.PublicationRules
{
    public interface IRecipientVisitor<out T>
    {
        T UserRecipient(UserRecipient recipient);
        T GroupRecipient(GroupRecipient recipient);
        T EmailRecipient(EmailRecipient recipient);
    }
}
