/*
 * Maps API users between the portal's SQL data context and the domain model, opening a fresh
 * context from ZentaRelConnector for each call and disposing it when the call ends, so no tracked
 * rows carry over between calls. Reads pass rows through the converter. Writes build or change
 * Persistence.Sql.ApiUser rows and commit each call with one SubmitChanges.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql;

namespace GarmeFen.Core.ApiIntegration
{
    /// <summary>
    /// The API users of the portal database (dbo.ApiUsers, the data context's ApiUsers table), turned into the domain
    /// model by <see cref="IApiUserConverter"/>. An id no row holds gives <see cref="ApiUser.Null"/> (no credentials).
    /// The API integration page writes them through <see cref="ISecureApiUserRepository"/>.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IApiUserRepository), typeof(ISecureApiUserRepository) })]
    public class SqlApiUserRepository : ISecureApiUserRepository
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
            // SingleOrDefault throws if more than one row holds the id. When no row holds it, the
            // result is ApiUser.Null, never a null reference.
            var row = context.ApiUsers.SingleOrDefault(user => user.Id == id.Value);
            return row == null ? ApiUser.Null : _converter.ToDomainModel(row);
        }

        public IEnumerable<ApiUser> All()
        {
            using var context = _zentaRelConnector.FetchContext();
            // The first ToList loads every row, so the converter runs in memory rather than inside
            // the query. The second ToList runs every conversion now, while the context is still
            // open, not later as the caller enumerates.
            return context.ApiUsers.ToList().Select(_converter.ToDomainModel).ToList();
        }

        public void Create(ApiUser user)
        {
            using var context = _zentaRelConnector.FetchContext();
            // Hash, salt and iterations are stored as given. Only the encrypted password value
            // goes in the Password column, and it is null when EncryptedPassword is null.
            context.ApiUsers.InsertOnSubmit(new Persistence.Sql.ApiUser
            {
                Id = user.Id.Value,
                OrganizationId = user.OrganizationId,
                Username = user.Username,
                DisplayName = user.DisplayName,
                PasswordHash = user.PasswordHash,
                Salt = user.Salt,
                Iterations = user.Iterations,
                Password = user.EncryptedPassword?.EncryptedValue
            });
            context.SubmitChanges();
        }

        public void ChangeDisplayName(ApiUserId id, string displayName)
        {
            using var context = _zentaRelConnector.FetchContext();
            // Single throws when no row holds the id, so renaming an unknown user fails, unlike
            // Get and Delete.
            context.ApiUsers.Single(user => user.Id == id.Value).DisplayName = displayName;
            context.SubmitChanges();
        }

        public void Delete(ApiUserId id)
        {
            using var context = _zentaRelConnector.FetchContext();
            // Deleting by a Where query removes nothing when the id is absent, so deleting an
            // unknown id commits no change and throws nothing.
            context.ApiUsers.DeleteAllOnSubmit(context.ApiUsers.Where(user => user.Id == id.Value));
            context.SubmitChanges();
        }
    }
}
