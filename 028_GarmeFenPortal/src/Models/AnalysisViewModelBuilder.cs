/*
 * Builds the analysis page's view model for one cell-set resource from a pivot table model, a
 * chart snapshot, the title, the current selections and the drill targets. Fetch builds the pivot
 * table first and the chart second, because C# evaluates arguments left to right. Either one is
 * left null when the view-state resource does not display it. Inline slicers, the default
 * drill-through and drill targets come from the injected cellSetResource, while the title and the
 * display switches come from the view state. Drill targets are a deferred query, so the security
 * and compatibility filters run each time DrillTargets is enumerated, not when the model is made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Presentation.Charts;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Themes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Query;

namespace GarmeFen.Portal.Models
{
   public class AnalysisViewModelBuilder : IAnalysisViewModelBuilder
   {
      public AnalysisViewModelBuilder(IChartSnapshotGenerator chartSnapshotGenerator
                                     , IPivotTableViewModelBuilder pivotTableViewModelBuilder
                                     , ITitleEvaluator titleEvaluator
                                     , CellSetResourceViewState viewState
                                     , IResourceLinkFactory resourceLinkFactory
                                     , IConsumerViewCompatibility consumerViewCompatibility
                                     , CellSetResource cellSetResource
                                     , IDrillThroughSecurityChecker drillThroughSecurityChecker)
     {
        this.chartSnapshotGenerator = chartSnapshotGenerator;
        this.pivotTableViewModelBuilder = pivotTableViewModelBuilder;
        this.titleEvaluator = titleEvaluator;
        this.viewState = viewState;
        this.resourceLinkFactory = resourceLinkFactory;
        this.consumerViewCompatibility = consumerViewCompatibility;
        this.cellSetResource = cellSetResource;
        this.drillThroughSecurityChecker = drillThroughSecurityChecker;
     }


      public AnalysisViewModel Fetch()
      {
         return CreateViewModel(GetPivotTableViewModel(), GetChartSnapshot());
      }

      private AnalysisViewModel CreateViewModel(PivotTableViewModel pivotTableViewModel, IFormattedChartSnapshot chartSnapshot)
      {
         // IsThemed is true when either the resource's local theme or the view state's theme
         // overrides are non-empty. ShowSlicersInline needs both the resource flag and something
         // to slice, so a resource set to show slicers inline with no slice groups and no
         // parameterized query parts gets false.
         return new AnalysisViewModel(viewState.ViewStateKey)
                   {
                      Selections = BuildClientSelections(),
                      TitleHtml = titleEvaluator.EvaluateTitle(viewState.Resource),
                      ChartSnapshot = chartSnapshot,
                      PivotTableViewModel = pivotTableViewModel,
                      IsThemed = !cellSetResource.LocalTheme.IsEmpty ||
                                 !viewState.ThemeOverrides.IsEmpty,
                      DrillTargets = GetDrillTargets(),

                      ShowSlicersInline = cellSetResource.ShowSlicersInline && HasQueryParameters,
                      DefaultDetailReportDrillThrough = cellSetResource.DefaultDetailReportDrillThrough
                   };
      }

      /// <summary>
      /// The || short-circuits, so the query parts are searched for parameterized template
      /// instances only when there are no slice groups.
      /// </summary>
      private bool HasQueryParameters
      {
          get
          {
              return cellSetResource.Slicers.SliceGroups.Any()
                  || Pelvazo.Query.QueryParts.QueryParameterFinder.FindParameterizedTemplateInstances(cellSetResource.TopLevelQueryParts()).Any();
          }
      }

      private ClientSelections BuildClientSelections()
      {
         IDataSelections selections = viewState.CellSetViewState.Selections;

         // Each address hash is turned into a string for the client, and a selected cell becomes a
         // pair of its two node hashes. ToList materializes the lists here, so the model holds the
         // selections as they were at build time.
         return new ClientSelections
                   {
                      Mode = selections.Mode,
                      Cells = selections.Cells.Select(c => new NewClientCell(c.Node1.Address.Hash.ToString(), c.Node2.Address.Hash.ToString())).ToList(),
                      HeaderHashes = selections.Headers.Select(h => h.Address.Hash.ToString()).ToList(),
                      NodeHashes = selections.Nodes.Select(h => h.Address.Hash.ToString()).ToList()
                   };
      }


      private IEnumerable<ResourceLink> GetDrillTargets()
      {
          // Targets that are not usable or not permitted are dropped first. Each remaining
          // target's read reference is then kept only if the consumer view supports its
          // properties, and only those become links.
          return from rr in GetAccessibleDrillTargets().Select(rr => rr.ResourceForRead)
                 where consumerViewCompatibility.IsSupported(rr.Properties)
                 select resourceLinkFactory.CreateDrillTarget(rr);
      }

      private IEnumerable<ResourceReference<Resource>> GetAccessibleDrillTargets()
      {
          var drillSource = this.cellSetResource as IDrillSource;
          // A resource that is not a drill source has no targets, which gives an empty sequence
          // rather than null.
          if (drillSource == null)
              return Array.Empty<ResourceReference<Resource>>();

          // Because of &&, the drill-through security check runs only for targets that are usable.
          return drillSource.DrillTargets
            .Where(rr => rr.IsUsable && drillThroughSecurityChecker.CanDrillThrough(rr.ResourceProperties));
      }

      /// <summary>Gets a chart snapshot for the resource instance.</summary>
      private IFormattedChartSnapshot GetChartSnapshot()
      {
         // Null when the resource does not display a chart; the view state's snapshot is used when it has one.
         return !ResourceInstance.DisplayChart ? null : chartSnapshotGenerator.Generate(forceQuery: false);
      }

      private PivotTableViewModel GetPivotTableViewModel()
      {
         // Null when the resource does not display a pivot table; otherwise the pivot builder
         // refreshes the snapshot and renders it.
         return !ResourceInstance.DisplayPivotTable ? null : pivotTableViewModelBuilder.Fetch();
      }

      /// <summary>
      /// This is read through the view state, unlike the injected cellSetResource used for inline
      /// slicers, the default drill-through and drill targets.
      /// </summary>
      private CellSetResource ResourceInstance => viewState.Resource;

      private readonly IChartSnapshotGenerator chartSnapshotGenerator;
      private readonly IPivotTableViewModelBuilder pivotTableViewModelBuilder;
      private readonly ITitleEvaluator titleEvaluator;
      private readonly CellSetResourceViewState viewState;
      private readonly IResourceLinkFactory resourceLinkFactory;
      private readonly IConsumerViewCompatibility consumerViewCompatibility;
      private readonly CellSetResource cellSetResource;
      private readonly IDrillThroughSecurityChecker drillThroughSecurityChecker;

   }
}
