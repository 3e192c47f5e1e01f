/*
 * Turns a selection tree that permits a single selected node into a filter set over the given
 * source sets. BuildFilterSet chooses among three results. It returns null when there are no
 * source sets, and the base class's empty filter when nothing is selected. Otherwise it builds a
 * set from the one selected member: a measure, or a member with a Pelvazo unique name, is used
 * directly; anything else is intersected with the source sets once top-level member templates have
 * been removed. On both paths a time-hierarchy member is converted to its current-time form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using ISet = Pelvazo.Query.QueryParts.ISet;


namespace GarmeFen.Resources.Slicers
{
   /// <summary>
   /// Builds a filter equivalent to a slice group for a single time selection tree view        
   /// </summary>
   public class SingleSelectTreeSlicerFilterBuilder : TreeSlicerFilterBuilder    
   {
      /// <summary>
      /// Used by AsCurrentTimeMember to classify hierarchies, instead of the cube definition passed
      /// to BuildFilterSet.
      /// </summary>
      ICubeDefinition cubeDef;
  
      
      
      public SingleSelectTreeSlicerFilterBuilder( ICubeDefinition cubeDef )
      {
         this.cubeDef = cubeDef;
      }


      
      public override ISet BuildFilterSet( ICubeDefinition cubeDef, 
                                           IReadOnlyCollection<ISet> sourceSets,
                                           SelectionTree selectionTree )
      {
         // The source-set check comes first, so an empty source list yields null even when nothing
         // is selected.
         if( sourceSets.None() ) return null;
            
         if( selectionTree.NothingSelected ) return EmptySlicerFilter( sourceSets );
         
         // IsSingleSelection requires no deselections and exactly one selected node.
         // SelectedMember and SelectionSets call Single() on the selected nodes, and that relies
         // on this check having passed.
         if( ! selectionTree.IsSingleSelection ) throw new ArgumentException( "There should be only a single selection", nameof( selectionTree ) );
            
         IPelvazoMember selectedMember = SelectedMember( selectionTree );
         
         
         // Measures and members named by a Pelvazo unique name skip the intersection and are
         // looked up directly in the source sets.
         if( selectedMember.IsMeasure() ||
             QueryPart.IsPelvazoMemberUniqueName( selectedMember.UniqueName ) )
         {
            return DirectMemberFilterSet( new SetList( sourceSets ), selectionTree );
         }       

         return IntersectSelectionsWithSourceSets( selectionTree, sourceSets );
      }

  

      static IPelvazoMember SelectedMember( SelectionTree selectionTree ) => 
         selectionTree.SelectedNodes.Single().Member;
      
      
      
      ISet DirectMemberFilterSet( SetList sourceSetList, SelectionTree selectionTree ) => 
         AsCurrentTimeMember( SetComponentForMember( SelectedMember( selectionTree ), sourceSetList ) ).ToSet();



      ISet IntersectSelectionsWithSourceSets( SelectionTree selectionTree, 
                                              IReadOnlyCollection<ISet> sourceSets )
      {
         // Top-level member templates are removed once. The selection set and the expanded source
         // sets are both built from the reduced list, so both sides of the intersection see the
         // same sources.
         SetList templatesRemoved = new SetList( SliceGroupQueryEvaluator.ExceptTopLevelMemberTemplates( sourceSets ) );
         
         return SystemTemplate.Intersect( 
            SelectionSets( selectionTree, templatesRemoved ),
            SourceSetsWithExpansions( templatesRemoved, selectionTree.RootNodes ) );
      }



      SetList SelectionSets( SelectionTree selectionTree, SetList sourceSets ) => 
         new SetList( AsCurrentTimeMember( SetComponentForNodeMember( 
                                               selectionTree.SelectedNodes.Single(),
                                               sourceSets ) ).ToSet() );
      
      /// <summary>
      /// Only a component that is an IMember and whose dimensionality the cube definition reports
      /// as a time hierarchy is converted. Any other component is returned unchanged.
      /// </summary>
      ISetComponent AsCurrentTimeMember( ISetComponent setComponent )
      {
    
         if( setComponent is IMember member &&
             cubeDef.IsTimeHierarchy( ((IQueryPart)setComponent).Dimensionality.SingleOrDefaultIfMore() ) )
         {
            return member.AsCurrentTimeMember();
         }

         return setComponent;
      }
   }
}
