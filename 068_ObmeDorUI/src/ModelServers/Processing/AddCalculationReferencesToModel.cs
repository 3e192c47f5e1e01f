/*
 * Attaches calculated members as references to the models that own their databases. Calculations
 * are loaded by id, and any without a connection database name are dropped. The rest are grouped
 * by organization and database name. Each group is matched to the first model in that organization
 * whose data reports the same database name. That model is loaded for write, given the
 * calculations and saved. A group with no matching or writable model is logged as a warning and
 * skipped, and the other groups still go ahead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.ModelServers.Processing
{
    [InstancePerDependency( As = new[] {typeof( IAddCalculationReferencesToModel )} )]
    public class AddCalculationReferencesToModel : IAddCalculationReferencesToModel
    {
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly IResourceOrganizationResolver _organizationResolver;
        private readonly IResourceRepository _resourceRepository;

        public AddCalculationReferencesToModel( IInsecureResourceService insecureResourceService,
            IResourceOrganizationResolver organizationResolver, IResourceRepository resourceRepository )
        {
            _insecureResourceService = insecureResourceService;
            _organizationResolver = organizationResolver;
            _resourceRepository = resourceRepository;
        }

        public void AddReferences( IEnumerable<Guid> calculationIds )
        {
            // An id is dropped without a log entry if it does not load as a
            // PelvazoCalculatedMember or if its connection has no database name. The key pairs
            // organization with database name, so equal database names in different organizations
            // form separate groups.
            var calculationsByOwner = calculationIds
                .Select( id => _insecureResourceService.GetResourceForRead( id ) as PelvazoCalculatedMember )
                .NotNull()
                .ToList()
                .Where( c => !string.IsNullOrEmpty( ((OlapResource)c).Connection?.DatabaseName ) )
                .GroupBy( c => (_organizationResolver.OrganizationId( c.Properties ),
                    ((OlapResource)c).Connection.DatabaseName) );

            foreach( var group in calculationsByOwner )
            {
                ModelResource ownerModel = FindModelForDatabase( group.Key.Item1, group.Key.Item2 );
                if( ownerModel == null )
                {
                    Log.Warning( "No model found for database {DatabaseName} in org {OrgId}", group.Key.Item2,
                        group.Key.Item1 );
                    continue;
                }

                ModelResource writeModel =
                    _insecureResourceService.GetForWrite<ModelResource>( ownerModel.Id );
                if( writeModel == null )
                {
                    Log.Warning( "Could not get model {ModelId} for write", ownerModel.Id );
                    continue;
                }

                foreach( PelvazoCalculatedMember calculation in group )
                {
                    writeModel.AddReferencedCalculation( calculation );
                }

                // The model is saved once, after all calculations in its group have been added,
                // passing ResourceRevision.NoRevision.
                _resourceRepository.SaveOrCreate( writeModel, ResourceRevision.NoRevision );
            }
        }

        // Loads the organization's model resources one by one until one matches, comparing
        // database names with ordinal, case-sensitive equality. A model whose data is not an
        // IReadOnlyDatabaseOwner never matches. Returns null when no model matches.
        private ModelResource FindModelForDatabase( OrganizationId organizationId, string databaseName )
        {
            return _insecureResourceService.SearchAllResourceProperties( organizationId,
                    ResourceTypeFilter.For<ModelResource>() )
                .Select( p => _insecureResourceService.GetResourceForRead( p.Id ) as ModelResource )
                .NotNull()
                .FirstOrDefault( m => (m.Data as IReadOnlyDatabaseOwner)?.DatabaseName == databaseName );
        }
    }
}
