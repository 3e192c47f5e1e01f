/*
 * Presents one slice group of a slicer as a filter for a single connection. The filter set is
 * built on demand from the slicer's available-set query for that connection and tagged with the
 * visibility group and precedence. Captions come from the slice group's own shortcut when it
 * yields any, or else from evaluating the filter set through a SliceCaptionGenerator. The
 * ISliceCaptionGenerator interface lets a slice group request member captions without depending on
 * the concrete generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GarmeFen.Core.Cloning;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Collections;
using Pelvazo.Primitives;

namespace GarmeFen.Resources.Slicers
{
   /// <summary>
   /// Wraps up a SliceGroup with its containing Slicer for a specified connection inside a filter class
   /// </summary>
   public class SliceGroupFilter : IFilter
   {      
      Slicer      slicer;
      SliceGroup  sliceGroup;
      ICubeConnectionInfo connection;



      public SliceGroupFilter( Slicer slicer, SliceGroup sliceGroup, ICubeConnectionInfo connection )
      {
         this.slicer       = slicer;
         this.sliceGroup   = sliceGroup;
         this.connection   = connection;
      }
      

      public IEnumerable<string>       Dimensionality          => sliceGroup.DimensionalityUniqueNames;

      public FilterPrecedenceType      FilterPrecedenceType    => sliceGroup.FilterPrecedenceType;

      public Guid                      VisibilityGroup         { get; set; }

      /// Cloned to guarantee no interference with further filtering when the filter's sets get mutated
      public IReadOnlyList<ISliceGroup> SliceGroups             => Cloner.CloneLikeXml( sliceGroup ).ToEnumerable();

      /// <summary>
      /// Builds Sets on every call, so this check re-evaluates the filter set each time it is read.
      /// </summary>
      public bool                      RequiresTimeContext     => Sets.ContainsTemplateRequiringTimeContext();
      

      public IEnumerable<string> ComponentCaptions( string hierarchy, ICubeDefinition cubeDefinition, ICubeConnectionInfo connection ) 
      {
         // Hierarchies outside the slice group's dimensionality get no captions. The connection
         // parameter, not the stored field, drives caption generation.
         if( ! IsMatchingHierarchy( hierarchy ) ) return Array.Empty<string>();

         return SliceGroupCaptions( cubeDefinition, connection ); 
      }
      
      

      /// <summary>
      /// Computed on every read and excluded from XML serialization. When the slice group produces
      /// no filter set, an empty SetList is returned instead of null.
      /// </summary>
      [XmlIgnore]
      public virtual SetList Sets => 
         (sliceGroup.GetFilterSet( slicer.GetAvailableSetQuery( connection.Key() ), CubeDefinitionFactory.GetCubeDef( connection ) ) is { } filterSet) ?
            new SetList( MarkMeasureSlicer( filterSet ) ).
               SetFilterVisibilityGroupId( VisibilityGroup ).
               SetFilterPrecedenceType( FilterPrecedenceType ) :
            new SetList();

      
      /// <summary>
      /// Reads the slicer's AvailableSetQueries by connection key through the indexer, unlike Sets,
      /// which goes through GetAvailableSetQuery.
      /// </summary>
      public SetList SlicerSets => new SetList( slicer.AvailableSetQueries[connection.Key()].SliceGroupSets( sliceGroup.Dimensionality ) );

      

      static ISet MarkMeasureSlicer( ISet set )
      {
         // The set is flagged in place when its dimensionality includes the Measures hierarchy;
         // the same instance is returned.
         if (set.Dimensionality.Contains( "[Measures]" )) set.SetIsMeasureSlicer( true );

         return set;
      }



      bool IsMatchingHierarchy( string hierarchy ) => sliceGroup.DimensionalityUniqueNames.Contains( hierarchy );
      
      
      
      IEnumerable<string> SliceGroupCaptions( ICubeDefinition cubeDefinition, ICubeConnectionInfo connection )
      {
         SliceCaptionGenerator   sliceCaptionGenerator = new SliceCaptionGenerator( slicer, cubeDefinition, connection, AvailableSetQuery( connection ) );
         
         // KnownFilterCaptions turns an empty result into null, so the ?? falls through to running
         // a query whenever the shortcut yields nothing.
         return KnownFilterCaptions( cubeDefinition, connection, sliceCaptionGenerator ) ??
                EvaluateFilterForCaptions( cubeDefinition, connection, sliceCaptionGenerator );
      }

      /// A shortcut rather than evaluating the set for some situations
      IEnumerable<string>? KnownFilterCaptions( ICubeDefinition cubeDefinition, ICubeConnectionInfo connection,
                                                ISliceCaptionGenerator captionGenerator ) =>
         sliceGroup.KnownFilterCaptions( cubeDefinition, AvailableSetQuery( connection ), captionGenerator ).NullIfEmpty();
      
      /// <summary>
      /// Rebuilds the filter set against the given connection's available-set query and cube
      /// definition, then executes it to obtain captions.
      /// </summary>
      IEnumerable<string> EvaluateFilterForCaptions( ICubeDefinition cubeDefinition, ICubeConnectionInfo connection, SliceCaptionGenerator captionGenerator )
      {
         ISet filterSet = sliceGroup.GetFilterSet( AvailableSetQuery( connection ), cubeDefinition );
         
         return captionGenerator.SetCaptions( filterSet );
      }
      
      Pelvazo.Olap.Query.SlicerQuery AvailableSetQuery( ICubeConnectionInfo connection ) 
         => slicer.GetAvailableSetQuery( connection.Key() );
   }
   
   
   
   /// <summary>
   /// For generating captions given a member or set, using a slicerQuery context
   /// </summary>
   public interface ISliceCaptionGenerator
   {
      string Caption( IPelvazoMember member );
   }
}
