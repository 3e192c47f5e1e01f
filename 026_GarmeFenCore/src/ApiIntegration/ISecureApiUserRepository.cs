namespace GarmeFen.Core.ApiIntegration
{
    /// <summary>
    /// The API users with their stored secrets (password hash, salt, encrypted password), read and written: the API
    /// integration page creates, renames and deletes them. Written from its caller (028 ApiIntegrationController).
    /// </summary>
    public interface ISecureApiUserRepository : IApiUserRepository
    {
        void Create(ApiUser user);

        void ChangeDisplayName(ApiUserId id, string displayName);

        void Delete(ApiUserId id);
    }
}
