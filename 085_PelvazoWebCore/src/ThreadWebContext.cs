using System;
using System.Web;
using GarmeFen.Core.Caching;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// The web context a job runs under on another thread (written from IThreadWebContext's callers in 068/085):
    /// the request, the cultures and whether the user is the system user are taken when it is made; the
    /// organization is given (background scopes have no database context to find it). Context() puts them on
    /// the current thread until disposed (through 026's OverrideWebContext).
    /// </summary>
    public class ThreadWebContext : IThreadWebContext
    {
        private readonly HttpContext _context;
        private readonly CultureSet _cultures;
        private readonly bool _userIsSystem;
        private readonly Organization _organization;

        public ThreadWebContext(IUserProvider userProvider, Organization organization, ICultureProvider cultureProvider)
        {
            _context = HttpContext.Current;
            _cultures = cultureProvider.CultureSet;
            _userIsSystem = userProvider.UserAvailable && Equals(userProvider.User, InternalUsers.SystemUser);
            _organization = organization;
        }

        public IDisposable Context()
        {
            return new OverrideWebContext(_context, _cultures, _userIsSystem, _organization);
        }
    }
}
