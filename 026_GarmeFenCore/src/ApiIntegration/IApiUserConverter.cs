namespace GarmeFen.Core.ApiIntegration
{
    /// <summary>
    /// Turns a stored API user row into the API user model.
    /// </summary>
    public interface IApiUserConverter
    {
        ApiUser ToDomainModel(Persistence.Sql.ApiUser domainUser);
    }
}
