/*
 * A security principal representing a group, serializable to XML under the policy namespace. Its
 * static helpers forward group lookup and search to GroupProvider.Instance.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace GarmeFen.Core.Security
{
    [Serializable]
    [XmlRoot(Namespace = "urn:Schemas-Pelvazo-BI-Policy")]
    public class Group : SecurityPrincipal
    {
        public Group()
        {
        }

        /// <summary>
        /// Uses the one name for name, display id, user id and id.
        /// </summary>
        public Group(string name)
            : base(name, name, name, name)
        {
        }

        /// <summary>
        /// Reuses userId as the display id.
        /// </summary>
        public Group(string name, string userId, object id)
            : base(name, userId, userId, id)
        {
        }

        public Group(string name, string displayId, string userId, object id) 
            : base(name, displayId, userId, id)
        {
        }

        /// <summary>
        /// Each static helper hands the call to the current GroupProvider instance, so results
        /// depend on which provider is installed.
        /// </summary>
        public static Group GroupFromStore(object groupId)
        {
            return GroupProvider.Instance.GetGroup(groupId);
        }

        public static IEnumerable<Group> GetAllGroupsAndSubgroups(IEnumerable<SecurityPrincipal> principals)
        {
            return GroupProvider.Instance.GetAllGroupsAndSubgroups(principals);
        }

        public static IEnumerable<Group> GetAllGroups()
        {
            return GroupProvider.Instance.GetAllGroups();
        }

        public static IEnumerable<Group> FindGroups(string filter)
        {
            return GroupProvider.Instance.FindGroups(filter);
        }
    }
}
