/*
 * Serves recipient searches by passing group queries to the group provider and user queries to the
 * user directory, returning their results unchanged with no filtering, merging or paging of its
 * own.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers.Email
{
    [SingleInstance(As = new [] { typeof(IRecipientSearcher) })]
    public class RecipientSearcher: IRecipientSearcher
    {
        private readonly IUserDirectory _userDirectory;
        private readonly IGroupProvider _groupProvider;

        public RecipientSearcher(IUserDirectory userDirectory, IGroupProvider groupProvider)
        {
            _userDirectory = userDirectory;
            _groupProvider = groupProvider;
        }

        public IEnumerable<Group> FindGroups(string query)
        {
            return _groupProvider.FindGroups(query);
        }

        public IEnumerable<User> FindUsers(string query)
        {
            return _userDirectory.FindUsers(query);
        }
    }
}
