namespace GarmeFen.Core.Security
{
    /// <summary>
    /// The <see cref="IUserProvider"/> of a given user, for work done on that user's behalf outside the current
    /// request's user (028 UserModule per request, PublicationProcessingModule; 068 ModelProcessWorkItemModule,
    /// ModelResource). A missing user is logged as StaticUserProvider does.
    /// </summary>
    public class SpecifiedUserProvider : IUserProvider
    {
        private readonly User _user;

        public SpecifiedUserProvider(User user)
        {
            _user = user;
        }

        public bool UserAvailable => _user != null;

        public User User => UserProvider.AssertNotNull(_user);
    }
}
