using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// The policies as the persistence manager stores them. Each lookup reads the stored policy, so a policy got for
    /// write is the caller's own copy until Save writes it back.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPolicyAccess) })]
    public class PersistedPolicyAccess : IPolicyAccess
    {
        private readonly IPersistenceManager _persistence;

        public PersistedPolicyAccess(IPersistenceManager persistence)
        {
            _persistence = persistence;
        }

        public Policy GetPolicyForRead(Guid id) => _persistence.GetPolicy(id);

        public Policy GetPolicyForWrite(Guid id) => _persistence.GetPolicy(id);

        public void Save(Policy policy) => _persistence.SavePolicy(policy);

        public IEnumerable<Policy> AllPolicies => _persistence.AllPolicies;
    }
}
