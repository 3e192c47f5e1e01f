/*
 * Answers, before a user is added, whether that new user would push the account over its
 * user-count limit.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Licensing.AccessPointProvider;
using Pelvazo.Licensing;

namespace GarmeFen.Licensing.Restrictions
{
    public interface IUserCountRestrictor
    {
        bool WillExceedRestriction(IAccessPoint accessPoint,
                                   int userCount, string[] excludedEmails, string newEmail);
    }

    [SingleInstance(As = new[] { typeof(IUserCountRestrictor) })]
    public class UserCountRestrictor : IUserCountRestrictor
    {
        public bool WillExceedRestriction(IAccessPoint accessPoint, int userCount, string[] excludedEmails, string newEmail)
        {
            // When the new email would be counted, the limit is lowered by one. For example, with
            // a limit of 5 and 5 counted users, the check runs against 4. An unlimited limit is
            // never exceeded.
            var isUserCountExcludedEmail = accessPoint.ShouldCountUserEmail(newEmail, excludedEmails) ? 1 : 0;

            return !userCount.IsUnlimited() && accessPoint.UserCountExceeds(userCount - isUserCountExcludedEmail, excludedEmails);
        }
    }
}
