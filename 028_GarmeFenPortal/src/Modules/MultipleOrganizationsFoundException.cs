/*
 * Thrown when the single-organization route finds no single organization to use, so the caller
 * must send an OrganizationId header.
 */
namespace GarmeFen.Portal.Modules
{
    using System;

    public class MultipleOrganizationsFoundException : Exception
    {
        public MultipleOrganizationsFoundException()
            : base("Must specify OrganizationId header when there is more than one organization.")
        {
        }
    }
}
