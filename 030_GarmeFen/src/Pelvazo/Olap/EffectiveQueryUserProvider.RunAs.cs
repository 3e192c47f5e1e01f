using GarmeFen.Core.Security;

namespace Pelvazo.Olap
{
    // The rest of EffectiveQueryUserProvider: the run-as user PreferredQueryUser reads, from the permalink's run-as
    // (permalink sessions) or the current user's profile run-as, looked up in the directory.
    public partial class EffectiveQueryUserProvider
    {
        private User RunAsUser
        {
            get
            {
                var runAs = PermalinkRunAs ?? CurrentUserProfileRunAs;
                return runAs == null ? null : directoryAccess.GetPelvazoUser(runAs);
            }
        }
    }
}
