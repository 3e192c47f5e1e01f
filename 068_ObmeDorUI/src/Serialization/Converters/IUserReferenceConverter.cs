/*
 * Converts both ways between a domain User and a serializable UserReference.
 */
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources.SerializationModels;

namespace ObmeDor.UI.Serialization.Converters
{
    public interface IUserReferenceConverter
    {
        UserReference ToUserReference(User user);
        User ToDomainUser(UserReference userReference);
    }
}
