/*
 * Represents a user recipient on the client and turns it back into a user recipient by user name
 * alone. FromUserName looks the user up in the store. A known user gets a full name of name plus
 * email and a no-email class when the email is empty. An unknown user gets a placeholder marked
 * missing with a not-found tooltip.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Publications;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Resources.PublicationRules;
using Pelvazo.Text;

namespace GarmeFen.Portal.Models.Recipients
{

    public class ClientUserRecipient : ClientRecipient
    {
        public string UserName { get; set; }
        
        public override Recipient ToRecipient()
        {
            return new UserRecipient
                   {
                       UserName = UserName
                   };
        }

        public static ClientUserRecipient FromUserName(string userName)
        {
            User user = User.UserFromStore(userName);
            return user == null ?
                DummyUser(userName) :
                FromUser(user);
        }

        /// <summary>
        /// FullName is left null here, unlike FromUser, and the tooltip carries the not-found text
        /// formatted with the user name.
        /// </summary>
        private static ClientUserRecipient DummyUser(string userName)
        {
            ClientUserRecipient dummyUser = new ClientUserRecipient();
            dummyUser.Name = userName;
            dummyUser.UserName = userName;
            dummyUser.Id = userName;
            dummyUser.Tooltip = PublicationText.RecipientUserNotFound.FormatWith(userName);
            dummyUser.CssClasses = new[] { IsRecipientMissingClass };
            return dummyUser;
        }

        public static ClientUserRecipient FromUser(User user)
        {
            // For example, name Sales Desk with active email E gives "Sales Desk (E)"; with no
            // email, the no-email tooltip text fills the parentheses. The same text becomes the
            // tooltip.
            string fullName = 
                user.Name + " (" +  GetEmailText(user.ActiveEmail) + ")";

            return new ClientUserRecipient
                   {
                       UserName = user.UserId,
                       Name = user.Name,
                       FullName = fullName,
                       Id = user.UserId,
                       Tooltip = fullName,
                       CssClasses = GetCssClasses(user.ActiveEmail)
                   };
        }

        private static string GetEmailText(string activeEmail)
        {
            return activeEmail.IsNotEmpty() ? 
                activeEmail : 
                UserControlText.Tooltip_NoEmailSet;
        }

        /// <summary>
        /// A null or empty email yields the single class no-email; otherwise the user gets no
        /// classes.
        /// </summary>
        private static IEnumerable<string> GetCssClasses(string activeEmail)
        {
            return activeEmail.IsNullOrEmpty() ? 
                new[] { "no-email" } : 

                Array.Empty<string>();
        }
    }
}
