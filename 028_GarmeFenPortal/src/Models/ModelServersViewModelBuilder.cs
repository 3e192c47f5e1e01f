/*
 * Lists the model servers available to the current user in the current organization as id and
 * display-name pairs. Plain names are used unless any name occurs more than once. In that case
 * every entry uses its FullName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Models
{
    public class ModelServersViewModelBuilder
    {
        private readonly IModelServerProvider _modelServerProvider;
        private readonly Organization _currentOrganization;
        private readonly IUserProvider _currentUser;

        public ModelServersViewModelBuilder(
            IModelServerProvider modelServerProvider,
            Organization currentOrganization,
            IUserProvider currentUser)
        {
            // All three dependencies are required; a null one throws at construction.
            _modelServerProvider = modelServerProvider ?? throw new ArgumentNullException(nameof(modelServerProvider));
            _currentOrganization = currentOrganization ?? throw new ArgumentNullException(nameof(currentOrganization));
            _currentUser = currentUser ?? throw new ArgumentNullException(nameof(currentUser));
        }

        public IReadOnlyCollection<KeyValuePair<Guid, string>> GetModelServers()
        {
            // The target-typed new builds the provider's parameter from the organization Id. The
            // result is materialized because it is enumerated twice below.
            var modelServers = _modelServerProvider
                .AvailableModelServers(new (_currentOrganization.Id), _currentUser.User)
                .ToList();

            // With servers named A, B, A the group for A has two entries, so all three entries
            // show FullName, including B.
            var hasDuplicateNames = modelServers.ToLookup(s => s.Name).Any(g => g.CountExceeds(1));

            // Entries keep the provider's order.
            return modelServers
                .Select(s => new KeyValuePair<Guid, string>(s.Id, hasDuplicateNames ? s.FullName : s.Name))
                .ToList();
        }
    }
}
