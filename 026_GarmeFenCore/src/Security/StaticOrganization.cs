/*
 * Supplies the organization for the current execution flow. An override on a per-flow stack wins,
 * and otherwise the settable source's organization is used. The overrides are kept in an
 * AsyncLocal, so they follow the async flow that set them.
 */
using System;
using System.Threading;
using Pelvazo.Attributes;
using Pelvazo.Patterns;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// The statically referenceable source for BI's organization.
    /// </summary>
    public static class StaticOrganization
    {
        public static void SetSource(IOrganizationSource value)
        {
            // A null source is replaced by a null-object source whose organization is null.
            _source = value ?? new NullOrganizationSource();
        }

        /// <summary>
        /// Returns the organization being used by the current thread.
        /// </summary>
        [CanBeNull]
        public static Organization Current
        {
            get
            {
                // If the current override is null, ?? falls through to the source, so an override
                // with null does not hide the source's organization.
                return OrganizationOverride ?? _source.Organization;
            }
        }

        [CanBeNull]
        public static Organization OrganizationOverride
        {
            get
            {
                if(!CurrentOrganizationOverrides.HasOverrides)
                {
                    return null;
                }

                return CurrentOrganizationOverrides.Current;
            }
        }

        public static IDisposable OverrideCurrent([CanBeNull] Organization organization)
        {
            return CurrentOrganizationOverrides.Override(organization);
        }

        private static StateStack<Organization> CurrentOrganizationOverrides
        {
            get
            {
                // The stack is created on first use in each flow and stored in the AsyncLocal, so
                // later reads in the same flow reuse it.
                return _currentOrganizationOverrides.Value ??
                       (_currentOrganizationOverrides.Value = new StateStack<Organization>(null));
            }
        }

        private static IOrganizationSource _source = new NullOrganizationSource();
        private static readonly AsyncLocal<StateStack<Organization>> _currentOrganizationOverrides = new AsyncLocal<StateStack<Organization>>();

        private class NullOrganizationSource : IOrganizationSource
        {
            public Organization Organization
            {
                get { return null; }
            }
        }
    }
}
