/*
 * Builds a container module that exposes the current organization as Organization, IOrganization
 * and OrganizationId. The two factory methods differ only in where IOrganizationSource comes from:
 * ForOrganization registers a fixed source for one organization, while Default registers none and
 * relies on a source registered elsewhere.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Security;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules
{
    public class OrganizationModule : Pelvazo.DependencyInjection.Module
    {
        /// <summary>
        /// Scopes the module to a specified organization.
        /// </summary>
        public static OrganizationModule ForOrganization(Organization organization)
        {
            return new OrganizationModule(b => b.RegisterInstance(new SpecifiedOrganizationSource(organization))
                                                .As<IOrganizationSource>());
        }
        
        public static OrganizationModule Default()
        {
            return new OrganizationModule(_ => { });
        }

        /// <summary>
        /// Runs first in Load, so it can add the organization source before the registrations that
        /// resolve it.
        /// </summary>
        private readonly Action<ContainerBuilder> _registerSource;

        private OrganizationModule(Action<ContainerBuilder> registerSource)
        {
            _registerSource = registerSource;
        }

        protected override void Load(ContainerBuilder builder)
        {
            _registerSource(builder);

            builder.Register(c => c.Resolve<IOrganizationSource>().Organization).As<Organization>();
            // Unlike the Organization registration above, this puts Organization.Null in place of
            // a missing organization, so the OrganizationId registration below reads Id from an
            // object rather than from null.
            builder.Register(c => c.Resolve<IOrganizationSource>().Organization ?? Organization.Null).As<IOrganization>();
            builder.Register(c => c.Resolve<IOrganization>().Id).As<OrganizationId>();
        }
    }
}
