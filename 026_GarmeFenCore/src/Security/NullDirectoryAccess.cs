/*
 * A directory with nothing in it: every search yields no users or groups, every single lookup
 * returns null, and the membership check returns false. Callers can run without a real directory.
 */
using System.Collections.Generic;
using System.Security.Principal;

namespace GarmeFen.Core.Security
{
   public class NullDirectoryAccess : ISyncDirectoryAccess
   {
      /// <summary>
      /// The yield break makes these iterator methods. Each returns an empty sequence, never null,
      /// and none of their code runs until enumeration.
      /// </summary>
      public IEnumerable<User> FindAllUsers()
      {
         yield break;
      }

      public IEnumerable<User> FindPelvazoUsersByName(string searchFilter)
      {
         yield break;
      }

      public IEnumerable<User> GetAllUsersInGroup(Group @group)
      {
         yield break;
      }
      public IEnumerable<Group> GetAllSubgroups(Group @group)
      {
         yield break;
      }
      public User GetPelvazoUser(string userName)
      {
         return null;
      }
      public User GetPelvazoUser(IIdentity userId)
      {
         return null;
      }
      public bool IsInGroup(SecurityPrincipal principal, Group group)
      {
         return false;
      }
      public IEnumerable<Group> FindGroupsByName(string filter)
      {
         yield break;
      }
      public IEnumerable<Group> FindAllGroups()
      {
         yield break;
      }
      public Group GetGroup(object groupId)
      {
         return null;
      }
   }
}
