/*
 * Represents a group recipient on the client and turns it back into a group recipient by user name
 * alone. FromUserName looks the group up in the store. When no group is found, it builds a
 * placeholder that keeps the user name and is marked with the missing-recipient class.
 */
using GarmeFen.Core.Publications;
using GarmeFen.Core.Security;
using GarmeFen.Resources.PublicationRules;
using Pelvazo.Text;

namespace GarmeFen.Portal.Models.Recipients
{
    public class ClientGroupRecipient : ClientRecipient
    {
        public string UserName { get; set; }

        public override Recipient ToRecipient()
        {
            return new GroupRecipient
            {
                UserName = this.UserName
            };
        }

        public static ClientGroupRecipient FromUserName(string userName)
        {
            Group group = Group.GroupFromStore(userName);
            return group == null ?
                DummyGroup(userName) :
                FromGroup(group);
        }

        /// <summary>
        /// Placeholder for an unknown group: FullName stays null, the tooltip is the not-found text
        /// formatted with the user name, and the missing class flags it.
        /// </summary>
        private static ClientGroupRecipient DummyGroup(string userName)
        {
            ClientGroupRecipient dummyGroup = new ClientGroupRecipient();
            dummyGroup.Name = userName;
            dummyGroup.UserName = userName;
            dummyGroup.Id = userName;
            dummyGroup.Tooltip = PublicationText.RecipientGroupNotFound.FormatWith(userName);
            dummyGroup.CssClasses = new[] { IsRecipientMissingClass };
            return dummyGroup;
        }

        public static ClientGroupRecipient FromGroup(Group group)
        {
            // The group's user id serves as UserName, Id and tooltip alike.
            return new ClientGroupRecipient
                   {
                       UserName = group.UserId,
                       Name = group.Name,
                       FullName = group.FullName,
                       Id = group.UserId,
                       Tooltip = group.UserId
                   };
        }
    }
}
