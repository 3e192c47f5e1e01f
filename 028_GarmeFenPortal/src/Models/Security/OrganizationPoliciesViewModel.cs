/*
 * Holds the organization's policies, the id of its current policy, and partner email domains for a
 * view.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Portal.Models.Security
{
    public class OrganizationPoliciesViewModel
    {
        public List<OrganizationPolicyViewModel> Policies;

        public Guid CurrentOrganizationPolicyId;

        public List<string> PartnerEmailDomains {get; set;}
    }
}
