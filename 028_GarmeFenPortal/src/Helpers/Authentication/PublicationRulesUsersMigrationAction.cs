/*
 * Replaces one user with another inside every publication rule of every organization, as one step
 * of moving a user's data to a new account. For each rule it swaps the run-as user, the sender and
 * any user recipients that name the old user. A rule is written back only when at least one of
 * these changed.
 */
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.PublicationRules;
using Serilog;
using GarmeFen.Core.Persistence;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers.Authentication
{
    [SingleInstance(AsImplementedInterfaces = false)]
    public class PublicationRulesUsersMigrationAction : IUserMigrationAction
    {
        private readonly IPersistenceManager _persistenceManager;
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly ISystemResourceRepository _resourceRepository;

        public PublicationRulesUsersMigrationAction(
            IPersistenceManager persistenceManager,
            IInsecureResourceService insecureResourceService,
            ISystemResourceRepository resourceRepository)
        {
            _persistenceManager = persistenceManager;
            _insecureResourceService = insecureResourceService;
            _resourceRepository = resourceRepository;
        }

        public void Do(User fromUser, User newUser, ILogger logger)
        {
            MigratePublicationRules(fromUser, newUser, logger);
        }

        private void MigratePublicationRules(User fromUser, User toUser, ILogger logger)
        {
            // All organizations are walked because a user can be referenced by rules in any of
            // them, and the type filter limits the search to publication rule resources.
            foreach (Organization organization in _persistenceManager.AllOrganizations)
            {
                foreach (ResourceProperties resourceProps in _insecureResourceService.SearchAllResourceProperties(organization.TypedId,
                             new ResourceTypeFilter(new[] { typeof(PublicationRule) })))
                {
                    // Each rule is opened for write before it is known whether it refers to the
                    // old user at all.
                    var pr = _insecureResourceService.GetForWrite<PublicationRule>(resourceProps.Id);
                    bool updated = false;

                    if (pr.RunAsUser == fromUser)
                    {
                        logger.Information("Found existing runas user in publication rule {PublicationRuleName}, replacing with new user", pr.Name);
                        pr.RunAsUser = toUser;
                        updated = true;
                    }

                    if (pr.From == fromUser)
                    {
                        logger.Information("Found existing from user in publication rule {PublicationRuleName}, replacing with new user", pr.Name);
                        pr.From = toUser;
                        updated = true;
                    }

                    // Recipients are matched by user ID text, not by User object, so the rewritten
                    // recipient stores toUser.UserId. One rule can hold several such recipients,
                    // and each of them is rewritten.
                    foreach (var recipientUser in pr.AllRecipients.OfType<UserRecipient>().Where(recipient => recipient.UserName == fromUser.UserId))
                    {
                        logger.Information("Found existing user recipient in publication rule {PublicationRuleName}, replacing with new user", pr.Name);
                        recipientUser.UserName = toUser.UserId;
                        updated = true;   
                    }

                    // The flag keeps unchanged rules from being saved; a rule that matched in
                    // several places is still saved only once.
                    if (updated)
                    {
                        _resourceRepository.SystemSave(pr);
                    }
                    
                }
            }
        }
    }
}
