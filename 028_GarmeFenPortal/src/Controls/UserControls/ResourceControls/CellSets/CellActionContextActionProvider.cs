/*
 * Fetches the actions the OLAP server defines for the first selected cell and wraps each one as an
 * analysis context action. The selection's first tuple becomes a coordinate literal, which goes to
 * an ADOMD data manager built for the resource's connection. Each returned action is tagged as a
 * cube action.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.CubeModel;
using Pelvazo.CubeModel.Factory;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
    /// <summary>
    /// Registered as one shared instance, so it must not keep per-call state; only the factory is
    /// stored.
    /// </summary>
    [SingleInstance( As = new[] { typeof( ICellActionContextActionProvider )})]
    public class CellActionContextActionProvider : ICellActionContextActionProvider
    {
        private readonly IAdomdDataManagerFactory adomdDataManagerFactory;

        public CellActionContextActionProvider( IAdomdDataManagerFactory adomdDataManagerFactory )
        {
            this.adomdDataManagerFactory = adomdDataManagerFactory;
        }

        public IEnumerable<AnalysisContextAction<IPelvazoAction>> CellActions( CellSetSelectionContext context )
        {
            var firstTuple = context.Selections.CellTuples
                .FirstOrDefault();

            // With no selected cells, an empty array is returned and the server is never queried.
            if( firstTuple == null )
            {
                return new AnalysisContextAction<IPelvazoAction>[0];
            }

            // Builds a tuple literal from the first selected cell only, e.g. members A and B
            // become "(A,B)". Duplicate markers are stripped and Pelvazo member names are dropped,
            // so those coordinates never reach the server.
            var actionCoordinatesQueryLiteral = "(" +
                firstTuple.Members
                    .Select( m => AbstractPelvazoCellSetFactory.StripDuplicateMarker( m.UniqueName ) )
                    .Where( m => !QueryPart.IsPelvazoMemberUniqueName( m ) )
                    .Join( "," ) + ")";

            // The cast assumes the resource is an OlapResource; any other resource type throws
            // InvalidCastException.
            var result = adomdDataManagerFactory.GetAdomdDataManager( ( (OlapResource)context.ResourceInstance ).Connection )
                .GetCellActions( actionCoordinatesQueryLiteral, ActionTypes.All )
                .Select( action => new AnalysisContextAction< IPelvazoAction >( AnalysisContextActionType.CubeAction, action ) );

            // The Select is deferred, so the wrapping happens only when the caller enumerates the
            // result.
            return result;
        }
    }
}
