/*
 * Declares an empty container module for calculated members; it adds no registrations and its
 * constructor does nothing.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using GarmeFen.Resources.DataSources;
using Pelvazo.DependencyInjection;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Modules
{
    public class PelvazoCalculatedMemberModule : Module
    {
        public PelvazoCalculatedMemberModule()
        {
        }
    }
}
