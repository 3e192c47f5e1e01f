/*
 * Converts users to serializable references and back. Outgoing references carry only the user id
 * and display id, and incoming ones are resolved through the user directory by id alone, so the
 * display id does not affect which user is returned.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources.SerializationModels;

namespace ObmeDor.UI.Serialization.Converters
{
    [SingleInstance(As = new[] {typeof (IUserReferenceConverter)})]
    public class UserReferenceConverter : IUserReferenceConverter
    {
        private readonly IUserDirectory _directory;

        public UserReferenceConverter(IUserDirectory directory)
        {
            _directory = directory;
        }

        public UserReference ToUserReference(User user)
        {
            return new UserReference
            {
                Id = user.UserId,
                DisplayId = user.DisplayId
            };
        }

        public User ToDomainUser(UserReference userReference)
        {
            return _directory.GetUser(userReference.Id);
        }
    }
}
