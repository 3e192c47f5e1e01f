/*
 * Client over the SecurityService SOAP proxy that exposes one public method per administrative
 * operation: organizations, group and role assignments, resource policies and profiles. The
 * constructor points the proxy at the server's security endpoint with the caller's cookies.
 * SetSecurityHeader attaches credentials before any operation runs. Most operations go through
 * Execute, which turns a failed WebServiceResult into an InvalidOperationException and otherwise
 * writes the server's message to the shared TraceListener. The lookup and list methods check
 * Success themselves and write their own output. SecurityManagementTool calls these methods by
 * name, so their parameter names also serve as command-line option names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using Serilog;
using GarmeFen.Client.com.alvazo.bi.webservices.v60.security;
using Pelvazo.Exceptions;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using Pelvazo.Text;

namespace GarmeFen.Client
{
    public class SecurityManagement : IDisposable
    {
        private const string SecurityServiceRelativeUrl = "/WebServices/v60/SecurityService.asmx";

        private SecurityService _ss;
        /// <summary>
        /// Supplied and owned by the caller; all output goes here, and Dispose leaves it open.
        /// </summary>
        private readonly TraceListener _traceListener;

        public SecurityManagement(string url, CookieContainer cookies, TraceListener traceListener)
        {
            _ss = new SecurityService();
            // Sends the current process's Windows credentials together with the shared cookies.
            _ss.UseDefaultCredentials = true;
            _ss.Url = url + SecurityServiceRelativeUrl;
            _ss.CookieContainer = cookies;
            _traceListener = traceListener;
        }

        /// <summary>
        /// Stores the credentials on the proxy as its security header value. Call this before any
        /// operation; SecurityManagementTool does so right after construction.
        /// </summary>
        public void SetSecurityHeader(string userName, string password)
        {
            _ss.WebServiceSecurityHeaderValue = new WebServiceSecurityHeader
            {
                UserName = userName,
                Password = password
            };
        }


        /// <summary>
        /// Runs one service call. A failed result throws with the server's message and writes
        /// nothing; a successful one writes the message as a line. Because it is public and
        /// non-virtual, it also appears in the tool's task list.
        /// </summary>
        public void Execute(Func<WebServiceResult> method)
        {
            var result = method.Invoke();
            if (!result.Success)
                throw new InvalidOperationException(result.Message);
            _traceListener.WriteLine(result.Message);

        }


        public void GrantAdministratorAccess()
        {
            Execute(() => _ss.GrantAdministratorsAccess());
        }

        public void UseBasicAuthentication(string userName, string password)
        {
            Execute(() => _ss.UseBasicAuthentication(userName, password));
        }

        public void CreateOrganization(string organizationName)
        {
            Execute(() => _ss.CreateOrganization(organizationName));
        }

        public void DeleteOrganization(string organizationName)
        {
            Execute(() => _ss.DeleteOrganization(organizationName));
        }

        public void ClearMembershipCache()
        {
            Execute(() => _ss.ClearMembershipCache());
        }

        /// <summary>
        /// roleNames is params, so any number of roles may be passed; through the tool the array
        /// comes from the comma-separated ListRoleNames option.
        /// </summary>
        public void AddUserGroupToOrganization(string organizationName, string userGroupName, bool removeExistingRoles, params string[] roleNames)
        {
            Execute(() => _ss.AddUserGroupToOrganization(organizationName, userGroupName, removeExistingRoles, roleNames));
        }

        public void AddExplicitGroupToOrganization(string organizationName, string groupName, bool removeExistingRoles, params string[] roleNames)
        {
            Execute(() => _ss.AddExplicitGroupToOrganization(organizationName, groupName, removeExistingRoles, roleNames));
        }

        public void RemoveUserGroupFromOrganization(string organizationName, string userGroupName)
        {
            Execute(() => _ss.RemoveUserGroupFromOrganization(organizationName, userGroupName));
        }

        public void RemoveExplicitGroupFromOrganization(string organizationName, string groupName)
        {
            Execute(() => _ss.RemoveExplicitGroupFromOrganization(organizationName, groupName));
        }

        public void AddUserGroupToResource(string resourcePath, string userGroupName, bool removeExistingRoles, params string[] roleNames)
        {

            Execute(() => _ss.AddUserGroupToResource(resourcePath,
                userGroupName,  removeExistingRoles, roleNames));
        }

        public void RemoveUserGroupFromResource(string resourcePath, string userGroupName)
        {
            Execute(() => _ss.RemoveUserGroupFromResource(resourcePath, userGroupName));
        }


        public void OverrideResourcePolicy(string resourcePath, bool copyPolicy)
        {
            Execute(() => _ss.OverrideResourcePolicy(resourcePath, copyPolicy));
        }

        public void InheritResourcePolicy(string resourcePath)
        {
            Execute(() => _ss.InheritResourcePolicy(resourcePath));
        }

        /// <summary>
        /// organizationName defaults to an empty string rather than null, and optional profile
        /// settings left out are not sent.
        /// </summary>
        public void CreateProfile(string userGroupName, string organizationName="", string homepageResourcePath = null, string skinResourcePath = null, string defaultCulture = null)
        {
            Execute(() => _ss.CreateProfile(userGroupName, organizationName, CreateProfileOptions(homepageResourcePath, skinResourcePath, defaultCulture)));
        }

        public void SetOrganizationGroup(string groupName, string organizationName)
        {
            Execute(() => _ss.SetOrganizationGroup(groupName, organizationName));
        }

        /// <summary>
        /// Builds the option pairs for the service, adding a key only for values that pass
        /// IsNotEmpty. For example, a homepage path and culture 'en' with no skin give two pairs,
        /// HomePageKey then DefaultCultureKey.
        /// </summary>
        private static KeyValuePairOfStringString[] CreateProfileOptions(string homepageResourcePath, string skinResourcePath, string defaultCulture)
        {
            var options = new Dictionary<string, string>();

            if (homepageResourcePath.IsNotEmpty())
                options.Add("HomePageKey", homepageResourcePath);
            if (skinResourcePath.IsNotEmpty())
                options.Add("SkinKey", skinResourcePath);
            if (defaultCulture.IsNotEmpty())
                options.Add("DefaultCultureKey", defaultCulture);

            // Converts each entry to the proxy's KeyValuePairOfStringString type, which the
            // CreateProfile call takes as an array.
            return options.Select(kvp => new KeyValuePairOfStringString {Key = kvp.Key, Value = kvp.Value}).ToArray();
        }

        public void DeleteProfile(string userGroupName)
        {
            Execute(() => _ss.DeleteProfile(userGroupName));
        }

        public void GetActiveOrganizationName(string userGroupName)
        {
            var result = _ss.GetActiveOrganizationName(userGroupName);
            if (!result.Success)
                throw new InvalidOperationException(result.Message);
            // Uses Write rather than WriteLine, so no line break follows the organization name.
            _traceListener.Write(result.Message);
        }

        public void ListOrganizations()
        {
            var result = _ss.ListOrganizations();
            if (!result.Success)
                throw new InvalidOperationException(result.Message);
            // Writes each returned item on its own line, using its string form.
            foreach (var i in result.List)
            {
                _traceListener.WriteLine(string.Format("{0}", i));
            }
        }

        public void ListAssignedRoles( string organizationName, string userGroupName)
        {
            var result = _ss.ListAssignedRoles(organizationName, userGroupName);
            if (!result.Success)
                throw new InvalidOperationException(result.Message);
            foreach (var i in result.List)
            {
                _traceListener.WriteLine(string.Format("{0}", i));
            }
        }

        public void ListPermissions(string organizationName)
        {
            var result = _ss.ListPermissions(organizationName);
            if (!result.Success)
                throw new InvalidOperationException(result.Message);
            // Writes each user name, followed by that user's roles one per line, indented three
            // spaces.
            foreach (var i in result.PermissionList)
            {
                _traceListener.WriteLine(string.Format("{0}", i.UserName));
                foreach (var j in i.Roles)
                {
                    _traceListener.WriteLine(string.Format("   {0}", j));
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases only the proxy. Afterwards _ss is null, so any later operation on this instance
        /// throws NullReferenceException.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _ss.Dispose();
                _ss = null;
            }
        }
    }
}
