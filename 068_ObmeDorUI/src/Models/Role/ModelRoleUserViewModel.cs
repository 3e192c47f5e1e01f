/*
 * Holds a user's name, membership and provider strings for display; all three are set only in the
 * constructor.
 */
namespace ObmeDor.UI.Models.Role
{
    public class ModelRoleUserViewModel
    {
        public ModelRoleUserViewModel(string user, string membership, string provider)
        {
            User = user;
            Membership = membership;
            Provider = provider;
        }

        public string User { get; private set; }

        public string Membership { get; private set; }

        public string Provider { get; private set; }
    }
}
