/*
 * Loads a policy by Guid either for reading or for writing, saves a policy, and exposes a sequence
 * of policies.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Security
{
	public interface IPolicyAccess
	{
		Policy GetPolicyForRead(Guid id);
		Policy GetPolicyForWrite(Guid id);
		void Save(Policy policy);
		IEnumerable<Policy> AllPolicies { get; }
	}
}
