using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql;

namespace GarmeFen.Core.ApiIntegration
{
    /// <summary>
    /// The API users of the portal database (dbo.ApiUsers, the data context's ApiUsers table), turned into the domain
    /// model by <see cref="IApiUserConverter"/>. An id no row holds gives <see cref="ApiUser.Null"/> (no credentials).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IApiUserRepository) })]
    public class SqlApiUserRepository : IApiUserRepository
    {
        private readonly ZentaRelConnector _zentaRelConnector;
        private readonly IApiUserConverter _converter;

        public SqlApiUserRepository(ZentaRelConnector zentaRelConnector, IApiUserConverter converter)
        {
            _zentaRelConnector = zentaRelConnector;
            _converter = converter;
        }

        public ApiUser Get(ApiUserId id)
        {
            using var context = _zentaRelConnector.FetchContext();
            var row = context.ApiUsers.SingleOrDefault(user => user.Id == id.Value);
            return row == null ? ApiUser.Null : _converter.ToDomainModel(row);
        }

        public IEnumerable<ApiUser> All()
        {
            using var context = _zentaRelConnector.FetchContext();
            return context.ApiUsers.ToList().Select(_converter.ToDomainModel).ToList();
        }
    }
}
