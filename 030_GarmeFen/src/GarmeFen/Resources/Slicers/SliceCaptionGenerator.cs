/*
 * Produces display captions for slicer members and sets. A QueryMember is first resolved to its
 * source component in the slicer query. Template instances are evaluated by running an MDX query,
 * and other components supply their own caption. Members that are not query members get a caption
 * from their unique name and the cube definition. SetCaptions places the set on the columns axis
 * and applies the filters of preceding slice groups. It then executes the MDX through an ADOMD
 * data manager and captions each returned tuple.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;


namespace GarmeFen.Resources.Slicers
{
   public class SliceCaptionGenerator : ISliceCaptionGenerator
   {
      Slicer            slicer;
      ICubeDefinition   cubeDefinition;
      ICubeConnectionInfo connection;
      SlicerQuery       slicerQuery;
   
      
   
      public SliceCaptionGenerator( Slicer slicer, ICubeDefinition cubeDefinition, ICubeConnectionInfo connection, SlicerQuery slicerQuery )
      {
         this.slicer           = slicer;
         this.cubeDefinition   = cubeDefinition;
         this.connection       = connection;
         this.slicerQuery      = slicerQuery;
      }



      /// <summary>
      /// A null from QueryMemberCaption, because the member is not a QueryMember or no caption was
      /// found, falls back to the cube-based caption.
      /// </summary>
      public string Caption( IPelvazoMember member ) => 
         IfIsUtils.IfIs<QueryMember, string>( member, QueryMemberCaption ) ?? CubeMemberCaption( member );

      string QueryMemberCaption( QueryMember queryMember )
      {
         ISetComponent sourceMember = SlicerFilterProvider.GetSlicerMember( queryMember, slicerQuery );

         // For a template instance, the set is evaluated and its single caption is used; if more
         // than one tuple comes back, SingleOrDefault throws. An empty result, or a source that is
         // not a template instance, falls back to the source's own Caption.
         return( IfIsUtils.IfIs( sourceMember,
                                 (MemberTemplateInstance _ ) => 
                                    SetCaptions( sourceMember.ToSet() ).
                                    SingleOrDefault() ) ) ??
                ((IQueryPart)sourceMember).Caption;
      }

   
      
      public IEnumerable<string> SetCaptions( ISet set )
      {
         AnalysisQuery q = new AnalysisQuery();

         q.Axes.Add( new Axis( AxisEnum.Columns, set ) );
         
         // Filters from the slice groups before this slicer, for the set's dimensionality,
         // restrict the evaluated members to those still reachable after upstream slicing.
         SetList precedingFilters = slicer.PrecedingSliceGroupFilters( connection, new Dimensionality( set.Dimensionality ) );
      
         q.ExternalFilterProviders.Add( new SetListFilterProvider( new[] { precedingFilters }, connection ) );

         string mdx = q.GetMdxCommandText( $"[{connection.CubeName}]", connection );

         // Only the first axis is read, because the set was placed on columns, the only axis
         // added.
         var   tupleList = 
            StaticAdomdDataManagerFactory.CreateAdomdDataManager( connection ).
            Execute( mdx, null, nameof( SetCaptions ) ).
            Axes[0].
            Tuples;

         // Select is deferred, so tuple captions are computed as the caller enumerates. The MDX
         // itself has already run by this point.
         var values = tupleList.Select( t => QueryPart.GetTupleCaption( t, slicerQuery, cubeDefinition ) );

         return values;
      }
         
      
      
      string CubeMemberCaption( IPelvazoMember member ) => 
         QueryPart.UniqueNameToCaption( member.UniqueName,  
                                        cubeDefinition, 
                                        slicerQuery );
   }
}
