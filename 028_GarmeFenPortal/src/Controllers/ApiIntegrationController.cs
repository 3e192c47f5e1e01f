/*
 * Manages API users for the current organization and returns view models to TypeScript clients.
 * Creating a user generates a 15-character password, stores its salted hash and an encrypted copy
 * through the key provider, then grants the organization's API user role in the root policy. The
 * plain password is returned only in that creation response. Deleting reverses the order: the root
 * policy mapping is removed and saved before the repository record is deleted. Display names
 * default to a shared text, numbered so they stay distinct from existing ones.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Serilog;
using GarmeFen.Core.ApiIntegration;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.Settings;
using Pelvazo.Collections;
using Pelvazo.Cryptography;
using Pelvazo.Cryptography.Bouncy;
using Pelvazo.Web.Core.Mvc;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Query;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class ApiIntegrationController : Controller
    {
        #region Constructors

        public ApiIntegrationController(
            ILogger logger,
            IPasswordGenerator passwordGenerator,            
            ISecureApiUserRepository secureSecureApiUserRepository,
            IPasswordHasher passwordHasher,
            IOrganization organization,
            IPolicyAccess policies,
            IRoles roles, 
            IKeyProvider keyProvider)
        {
            log = logger;
            this.passwordGenerator = passwordGenerator;
            this.secureApiUserRepository = secureSecureApiUserRepository;
            this.passwordHasher = passwordHasher;
            this.organization = organization;
            this.policies = policies;
            this.roles = roles;
            this.keyProvider = keyProvider;
        }

        #endregion Constructors

        #region TypeScript API

        public JsonNetResult<IEnumerable<ApiUserViewModel>> ApiUsers()
        {
            return JsonNetResult.CreateForTypeScript(secureApiUserRepository.All().Select(u => new ApiUserViewModel
            {
                Id = u.Id,
                Username = u.Username,
                DisplayName = u.DisplayName
            }));
        }

        public void Rename(ApiUserViewModel user)
        {
            // The stored display name is read before the change so the log holds both the old and
            // the new value.
            log.Information("Renaming API user: {OldName} to {NewName}", 
                secureApiUserRepository.Get(new ApiUserId(user.Id)).DisplayName, user.DisplayName);
            secureApiUserRepository.ChangeDisplayName(new ApiUserId(user.Id), user.DisplayName);
        }

        public JsonNetResult<ApiUserViewModel> AddNewUser()
        {
            var password = passwordGenerator.GeneratePassword(length: 15);
            var apiUser = CreateApiUser(password);

            // The record is already saved by CreateApiUser at this point, so if the API user role
            // is missing the exception is thrown after the user exists in the repository.
            AddUserToPolicy(apiUser.ToUser());

            return JsonNetResult.CreateForTypeScript(new ApiUserViewModel
                {Id = apiUser.Id, DisplayName = apiUser.DisplayName, Username = apiUser.Username, PlainTextPassword = password});
        }

        private ApiUser CreateApiUser(string password)
        {
            var label = GenerateDefaultLabel(secureApiUserRepository.All().Select(u => u.DisplayName).ToHashSet());
            var username = GenerateDefaultUsername();
            
            var passwordInfo = passwordHasher.Create(password);
            // The hash, salt and iteration count allow the password to be checked later, and
            // EncryptedString keeps a separate encrypted copy under the key provider; the id is a
            // fresh GUID.
            var apiUser = new ApiUser(organization.Id, username, label, new ApiUserId(Guid.NewGuid()), 
                passwordInfo.Hash, passwordInfo.Salt, passwordInfo.IterationCount, new EncryptedString(keyProvider, password));
            
            log.ForContext("ApiUserId", apiUser.Id).ForContext("ApiUsername", apiUser.Username)
                .Information("Creating new API user: {DisplayName}", apiUser.DisplayName); 
            
            secureApiUserRepository.Create(apiUser);
            return apiUser;
        }

        private void AddUserToPolicy(SecurityPrincipal user)
        {
            var rootPolicy = policies.GetPolicyForWrite(organization.RootPolicyId);
            // Wrapping the role lookup in Or makes a missing role fail with an exception instead
            // of mapping the user to an empty role list.
            var roleList = new[] {roles.ApiUserRole(organization.Id).Or(() => throw new Exception("Missing API User role"))};
            rootPolicy.UserRoleMapping.InitRoles(user, roleList);
            policies.Save(rootPolicy);
        }

        private static string GenerateDefaultUsername()
        {
            // The GUID suffix makes the username unique without querying the repository.
            return "api-" + Guid.NewGuid();
        }
        
        private static string GenerateDefaultLabel(HashSet<string> existingNames)
        {
            var name = SettingsText.DefaultApiUserName;

            var i = 1;
            // Example, with D as the default text: if D and D 1 exist, the loop tries D 1, then D
            // 2, and returns D 2; if only D 1 exists, plain D is returned at once.
            while (existingNames.Contains(name))
            {
                name = $"{SettingsText.DefaultApiUserName} {i++}";
            }

            return name;
        }

        public void DeleteUser(ApiUserViewModel user)
        {
            // First throws if no stored user has the given id, so nothing is changed in that case.
            // The log below uses the username and display name sent in the request, not the stored
            // ones.
            var apiUser = secureApiUserRepository.All().First(u => u.Id == user.Id);
            
            var rootPolicy = policies.GetPolicyForWrite(organization.RootPolicyId);
            rootPolicy.UserRoleMapping.RemoveUser(apiUser.ToUser());
            policies.Save(rootPolicy);
            
            log.ForContext("ApiUserId", user.Id).ForContext("ApiUsername", user.Username)
                .Information("Deleting API user: {DisplayName}", user.DisplayName);
            secureApiUserRepository.Delete(apiUser.Id);
        }

        #endregion TypeScript API

        #region Private Fields

        private ILogger log;
        private IPasswordGenerator passwordGenerator;
        private ISecureApiUserRepository secureApiUserRepository;
        private IPasswordHasher passwordHasher;
        private IOrganization organization;
        private IPolicyAccess policies;
        private IRoles roles;
        private IKeyProvider keyProvider;

        #endregion Private Fields
    }

    [UsedInTypeScript]
    public class ApiUserViewModel
    {
        public string Username { get; set; }
        public string DisplayName { get; set; }
        public Guid Id { get; set; }

        [CanBeNull]
        public string PlainTextPassword { get; set; }
    }
}
