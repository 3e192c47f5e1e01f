using System.Collections.Generic;
using System.Threading.Tasks;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Modules;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Helpers.Admin
{
    /// <summary>
    /// Runs all organization warmups for each Organization
    /// </summary>
    public class AllOrganizationsWarmupAction : ISystemWarmupAction
    {
        private readonly ILifetimeScope _scope;
        private readonly IPersistenceManager _persistenceManager;


        /// <summary>
        /// Initializes a new instance of warmup actions which are to be performed on all organizations
        /// </summary>
        public AllOrganizationsWarmupAction(ILifetimeScope scope,
            IPersistenceManager persistenceManager)
        {
            _scope = scope;
            _persistenceManager = persistenceManager;
        }

        /// <summary>
        /// Runs the action for all organizations
        /// </summary>
        public async Task Run()
        {
            // Organizations are handled one after another, and each organization's actions run in
            // sequence.
            foreach (var organization in _persistenceManager.AllOrganizations)
            {
                // Each organization gets its own child scope so that organization-specific
                // registrations resolve for its warmup actions; disposing it releases them before
                // the next organization.
                using (var orgScope = _scope.BeginLifetimeScope(c=> c.RegisterModule(OrganizationModule.ForOrganization(organization))))
                {
                    var warmupActions = orgScope.Resolve<IEnumerable<IOrganizationWarmupAction>>();
                    foreach (var action in warmupActions)
                    {
                        // An exception from an action is not caught here and stops the remaining
                        // actions and organizations.
                        await action.Run();
                    }
                }
            }
        }
    }
}
