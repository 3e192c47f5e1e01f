using System.Collections.Generic;

namespace GarmeFen.Core.ApiIntegration
{
    /// <summary>
    /// The API users kept in the portal database (table ApiUsers).
    /// </summary>
    public interface IApiUserRepository
    {
        ApiUser Get(ApiUserId id);
        IEnumerable<ApiUser> All();
    }
}
