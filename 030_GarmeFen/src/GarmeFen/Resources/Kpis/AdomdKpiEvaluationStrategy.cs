using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices.AdomdClient;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap;
using GarmeFen.Resources.Olap.Mdx;
using GarmeFen.Resources.Query.DomGenerators.KPI;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Olap;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Kpis;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace GarmeFen.Resources.Kpis
{
    [SingleInstance(As = new[] { typeof(IKpiEvaluationStrategy) })]
    public class AdomdKpiEvaluationStrategy : IKpiEvaluationStrategy
    {
        public static readonly AdomdKpiEvaluationStrategy Default = new AdomdKpiEvaluationStrategy(new KpiMdxGenerator());
        // Matches titles of the form "GUID,index", with or without braces and in either case. Only
        // titles that match are renamed, so custom boundary titles are left as they are.
        private static readonly Regex BoundaryGuidRegex = new Regex(@"^(?<Guid>\{?[\da-f]{8}?-[\da-f]{4}-[\da-f]{4}-[\da-f]{4}-[\da-f]{12}\}?),(?<Index>\d+)$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        
        private IKpiMdxGenerator mdxGenerator;

        public AdomdKpiEvaluationStrategy(IKpiMdxGenerator mdxGenerator)
        {
            this.mdxGenerator = mdxGenerator;
        }

        // Queries the cube, then fills in or renames the gauge boundaries and gives other pins
        // their names. A null numberFormat falls back to the KPI's own format.
        public IKpiResult Evaluate(Kpi kpi, NumberFormat numberFormat, KpiComponents components, SetList layerSets = null)
        {
            // KPIs have their own number formatting settings, but use the one passed in if there is one
            if (numberFormat == null)
            {
                numberFormat = kpi.NumberFormat;
            }

            IKpiResult result;

            try
            {
                // A connection failure is rethrown as CubeConnectionFailedException that carries
                // the server name. Any other exception passes through unchanged.
                result = this.PerformQuery(kpi, numberFormat, components, layerSets);
            }
            catch (AdomdConnectionException ex)
            {
                Log.Information(ex, "Connection error while evaluating KPI {ResourceId}", kpi.Id);

                string localizedErrorMessage = OlapText.DataSourceConnectionFailed.FormatWith(kpi.Connection.Server);
                // What this lazy programmer should really do is subclass CubeConnectionFailedException, but who cares right now?
                throw new CubeConnectionFailedException(@"The connection to Cube Server ""{0}"" failed".FormatWith(kpi.Connection.Server), localizedErrorMessage, localizedErrorMessage, ex);
            }

            // Boundaries must be settled before the result is returned, because gauges need at
            // least the generated bands to draw anything.
            this.AddOrRenameBoundaries(kpi, numberFormat, result);

            this.ApplyNamesToOtherPins(kpi, result);

            return result;
        }

        // A KPI with no connection gives KpiResult.Empty and runs no query. An OlapException leads
        // to one diagnosis of the query and one retry. A second OlapException from that retry is
        // not caught.
        private IKpiResult PerformQuery(Kpi kpi, NumberFormat numberFormat, KpiComponents components, SetList layerSets)
        {
            //Clear this in case it has been set to true by a previous query that used our QO objects.
            kpi.Query.RanDiagnosis = false;
        
            IKpiResult result;
        
            if (kpi.Connection != null)
            {
                kpi.Connection.EnsureCanQuery();
        
                IEnumerable<ISet> sets = kpi
                    .Query
                    .ExternalFilterProviders
                    .SelectMany(fp => fp.GetFiltersApplicableToCatalog(kpi.Connection.DatabaseName))
                    .SelectMany(sl => sl.Sets.Cast<ISet>());
        
                if (layerSets != null)
                {
                    sets = sets.Concat(layerSets.Sets);
                }
        
                // Partially qualified template instances cannot be written into MDX, so the query
                // is refused before any connection is made.
                bool anyNonWrittableSets = MdxQuery.GetPartiallyQualifiedTemplateInstances(sets).Any();
                if (anyNonWrittableSets)
                {
                    throw new LocalizedException("Unqualified external filter in KPI query", ResourcesKpiText.Error_ExternalUnqualifiedQueryPart, ResourcesKpiText.Error_ExternalUnqualifiedQueryPart);
                }
        
                IAdomdDataManager dataManager = StaticAdomdDataManagerFactory.CreateAdomdDataManager(kpi.Connection);
                try
                {
                    CacheableKpiMdx mdx = this.GetMdx(kpi, components, layerSets, numberFormat);
                    result = dataManager.ExecuteKpi(mdx, "PerformQuery");
                }
                catch (QueryPartDiagnosisException ex)
                {
                    // The diagnosis exception is kept on the query so callers can report it, and
                    // it is still rethrown.
                    kpi.Query.LastDiagnosableException = ex;
                    throw;
                }
                catch (OlapException)
                {
                    try
                    {
                        // Dimensionality is refreshed and diagnosed before the MDX is rebuilt, so
                        // the retry runs against the corrected query parts.
                        kpi.Query.RefreshDimensionalityAndDiagnose(kpi.Connection);
                        CacheableKpiMdx mdx = this.GetMdx(kpi, components, layerSets, numberFormat);
                        result = dataManager.ExecuteKpi(mdx, "PerformQuery");
                        // Set only after the retry succeeds. It is cleared at the start of each
                        // query because the query object is shared between evaluations.
                        kpi.Query.RanDiagnosis = true;
                    }
                    catch (QueryPartDiagnosisException ex)
                    {
                        kpi.Query.LastDiagnosableException = ex;
                        throw;
                    }
                }
        
                // Reached only on success, so a diagnosis error from an earlier run does not
                // linger.
                kpi.Query.LastDiagnosableException = null;
                
                // Check if the anchor is good.  Don't have to check others because you can't cache against them.
                if (result.Anchor.IsRealNumber)
                {
                    // Make sure the anchor is in the right order
                    if (result.Target.IsRealNumber)
                    {
                        // An anchor that is already as good as the target or better is flagged
                        // invalid. For example, with LessIsBetter, anchor 5 and target 8 is
                        // flagged, and so is anchor 8 and target 8.
                        if ((kpi.LessIsBetter && result.Anchor.NumericValue <= result.Target.NumericValue) ||
                            (!kpi.LessIsBetter && result.Anchor.NumericValue >= result.Target.NumericValue))
                        {
                            result.InvalidAnchor = true;
                        }
                    }
                }
            }
            else
            {
                result = KpiResult.Empty;
            }
        
            return result;
        }

        private CacheableKpiMdx GetMdx(Kpi kpi, KpiComponents components, SetList layerSets, NumberFormat numberFormat)
        {
            KpiQuery queryToMdx = GetModifiedQuery(kpi, layerSets);

            string rawMdx = mdxGenerator.GetMdx(kpi, queryToMdx, components, kpi.Name.Value);

            return CacheableMdxFactory.CreateKpiMdx(rawMdx, numberFormat, kpi.Connection);
        }

        private static KpiQuery GetModifiedQuery(Kpi kpi, SetList layerSets)
        {
            // Works on a clone, so layer sets and the auto-anchor pin never change the stored KPI
            // query.
            KpiQuery queryToMdx = (KpiQuery)kpi.Query.Clone();

            KpiQueryBuilder queryBuilder = new KpiQueryBuilder(queryToMdx, kpi.Connection);

            //Add external filters (passed in layer selections) to Mdx.
            //Pins are added to query when Layer selections are set not when the query is exectuted.
            if (layerSets != null && layerSets.Sets.Count > 0)
            {
                foreach (ISet layerSet in layerSets.Sets)
                {
                    queryBuilder.AddLayerSet(layerSet);
                }
            }


            //*************************************
            //We need to do this always, regardless of the value of the PerformAutoanchor preference for two reasons:
            // (1) So that we are sure that any KPI with a trend which differs from the anchor time coordinate will cause a KPI query to run.
            // (2) Because we'll need the anchor in the event that we are auto-anchoring on one of the pins.
            // We can only avoid doing this (?) if there is already a time anchor in pins, but we have to side with safety here.
            // Experience will tell us whether we need to revisit this decision.

            //Only adding autoanchor if there are pins and boundaries
            IEnumerable<KpiPinTemplateInstance> kpiPin = queryToMdx.Pins.Where(pin => pin.Type == PinType.Anchor);
            IEnumerable<ISet> kpiBoundaries = queryToMdx.Boundaries.Sets;
            Boolean conditionalFormattingPresent = kpiBoundaries.Any();

            // The auto-anchor pin is added only when there is no anchor pin and boundaries exist.
            // It skips validation so the other pins keep their roles.
            if ((kpiPin.Any() == false) && (conditionalFormattingPresent == true))
            {
                //Autoanchor below does not work if Total is used on the Anchor Pin; there would be no pin in the query
                //If we add autoanchor in the queryBuilder, every other pin becomes an "OtherPin" and will not return the correct value
                //So in this case we just add the pin and move on, not caring if the autoanchor is invalid.
                KpiPinTemplateInstance autoAnchorPin = new AutoAnchorGenerator(kpi, queryToMdx).Generate();
                queryBuilder.AddPinWithoutValidation(autoAnchorPin);
            }

            //*************************************

            return queryToMdx;
        }

        // Other-pin result titles hold the zero-based position among OtherPin pins, for example
        // "0" or "1". Each one is swapped for that pin's name. A title with no matching index
        // throws KeyNotFoundException.
        private void ApplyNamesToOtherPins(Kpi kpi, IKpiResult kpiResult)
        {
            // Get the index->Pin dictionary
            IDictionary<string, KpiPinTemplateInstance> pins = kpi.Query
                .Pins
                .Where(pin => pin.Type == PinType.Other)
                .Select((pin, index) => new {index, pin })
                .ToDictionary(pair => pair.index.ToPlainString(), pair => pair.pin);

            // KpiResult.OtherPins' Titles are actually indexes, so we need to replace them with the right Names
            // These names are a general thing and exist on the query's other pins, so we need to do this here.
            foreach (NamedKpiResult namedResult in kpiResult.OtherPins)
            {
                namedResult.Title = pins[namedResult.Title].Name?.Value;
            }
        }

        private void AddOrRenameBoundaries(Kpi kpi, NumberFormat numberFormat, IKpiResult kpiResult)
        {
            //Add missing boundaries for the needle
            ClampOrExpandBoundaries(numberFormat, kpiResult);
            //If there are fewer than two boundaries or 2 (and therefore all of them)
            //have the same value, we need to generate boundaries.
            if (kpiResult.Boundaries.Count < 2 || kpiResult.Boundaries.Where(r => r.Value.IsRealNumber).Select(r => r.Value.NumericValue).Distinct().Count() < 2)
            {
                this.GenerateBoundaries(numberFormat, kpiResult);
            }
            else
            {
                //If there exact 2 boundaries and they are MIN and MAX then its two stop (linear)
                //gauge and we need to interpolate in the middle
                if (kpiResult.Boundaries.Count == 2 &&
                    kpiResult.Boundaries.Any(b => b.Title == "Minimum") &&
                    kpiResult.Boundaries.Any(b => b.Title == "Maximum"))
                {
                    InterpolateBoundaries(numberFormat, kpiResult);
                }
                else
                {
                    //If there are more than 2 boundaries (incl MIN, MAX) then its normal gauge
                    //and we need to clamp the ends of the scale if needs and interpolate the values
                    //between the boundaries
                    this.RenameBoundaries(kpi, kpiResult);
                }
            }

            // Insertions made above can break the order, so the list is sorted again before
            // rendering.
            kpiResult.Boundaries.Sort();

            //Continue recursively with other KpiResults
            if (kpiResult is KpiCompositeResult composite)
            {
                KpiCompositeResult compositeKpi = composite;
                // Composite results are processed recursively. The composite itself is skipped to
                // avoid endless recursion.
                foreach (IKpiResult cr in (from r in compositeKpi.Results.Values where r != kpiResult select r))
                {
                    this.AddOrRenameBoundaries(kpi, numberFormat, cr);
                }
            }
        }

        // Builds four evenly spaced bands across the values. Suppose the values are 10 and 40,
        // which share a sign. The range then becomes 0 to 40, giving 0, 13.3, 26.7 and 40.
        private void GenerateBoundaries(NumberFormat numberFormat, IKpiResult kpiResult)
        {
            List<double> allValues =
                    kpiResult.AllValues().Where(val => !double.IsNaN(val)).OrderBy(val => val).ToList();

            double minValue = allValues.Any() ? allValues.First() : 0;
            double maxValue = allValues.Any() ? allValues.Last() : 0;

            // When all values share a sign, the scale starts at zero and ends at the value
            // furthest from zero. Math.Sign(0) is 0, so values running from 0 up to a positive
            // number do not count as same-signed.
            if (Math.Sign(minValue) == Math.Sign(maxValue))
            {
                IOrderedEnumerable<double> nonZeroNumbers = allValues.Where(val => val != 0).OrderBy(val => Math.Abs(val));

                minValue = 0;
                maxValue = nonZeroNumbers.LastOrDefault();

                if (maxValue == 0)
                {
                    // If every value is zero, or there are no values, the scale is 0 to 100.
                    maxValue = 100;
                }
                else if (nonZeroNumbers.Count() == 1)
                {
                    // A single non-zero value v gives a scale of 0 to 2v, which puts the needle in
                    // the middle.
                    maxValue = maxValue * 2;
                }
            }

            kpiResult.Boundaries.Clear();
            kpiResult.Boundaries.Add(new NamedKpiResult("Boundary 1", FormattedNumberFactory.Create(minValue, numberFormat)));
            kpiResult.Boundaries.Add(new NamedKpiResult("Boundary 2", FormattedNumberFactory.Create(minValue + ((maxValue - minValue) * .3333333333333333), numberFormat)));
            kpiResult.Boundaries.Add(new NamedKpiResult("Boundary 3", FormattedNumberFactory.Create(minValue + ((maxValue - minValue) * .6666666666666666), numberFormat)));
            kpiResult.Boundaries.Add(new NamedKpiResult("Boundary 4", FormattedNumberFactory.Create(maxValue, numberFormat)));
        }

        // A gauge with only Minimum and Maximum gets two inner bands at one third and two thirds.
        // For example, Minimum 0 and Maximum 90 gain bands at 30 and 60.
        private static void InterpolateBoundaries(NumberFormat numberFormat, IKpiResult kpiResult)
        {
            kpiResult.Boundaries.Sort();

            double minValue = kpiResult.Boundaries.First().Value.NumericValue;
            double maxValue = kpiResult.Boundaries.Last().Value.NumericValue;

            kpiResult.Boundaries.Add(new NamedKpiResult("Boundary 1", FormattedNumberFactory.Create(minValue + (maxValue - minValue) * .3333333333333333, numberFormat)));
            kpiResult.Boundaries.Add(new NamedKpiResult("Boundary 2", FormattedNumberFactory.Create(minValue + (maxValue - minValue) * .6666666666666666, numberFormat)));
        }

        private void RenameBoundaries(Kpi kpi, IKpiResult kpiResult)
        {
            IDictionary<Guid, string> boundariesById = kpi.Query.Boundaries.Sets.ToDictionary(
                boundary => boundary.Guid, boundary => boundary.Name.Value
            );

            // KpiResult.Boundaries' Titles are actually integers, so we need to replace them with the right Names
            // How the needed look: `GUID,index#`
            // We only want to do this if the key matches this pattern so that we don't mess with custom boundaries.
            foreach (NamedKpiResult namedResult in kpiResult.Boundaries)
            {
                Match match = BoundaryGuidRegex.Match(namedResult.Title);
                if (match.Success)
                {
                    // An unknown GUID throws KeyNotFoundException. The new title is the set name
                    // followed by the index, for example "Goal 2".
                    namedResult.Title = $"{boundariesById[new Guid(match.Groups["Guid"].Value)]} {match.Groups["Index"].Value}";
                }
            }
        }

        private static void ClampOrExpandBoundaries(NumberFormat numberFormat, IKpiResult kpiResult)
        {
            if (kpiResult.Boundaries.None())
            {
                return;
            }

            // When every boundary has the same sign, a zero boundary is added so the scale reaches
            // zero.
            if (kpiResult.Boundaries.Select(b => Math.Sign(b.Value.NumericValue)).Distinct().Count() == 1)
            {
                kpiResult.Boundaries.Add(new NamedKpiResult("Zero", FormattedNumberFactory.Create(0, numberFormat)));
            }

            kpiResult.Boundaries.Sort();

            var numericValues = kpiResult.AllValues().Where(v => !double.IsNaN(v)).ToList();
            if (numericValues.Any())
            {
                double min = numericValues.Min();
                if (min < kpiResult.Boundaries.First().Value.NumericValue)
                {
                    // The scale grows to take in needle values that fall outside the boundaries,
                    // so the needle stays on the gauge.
                    kpiResult.Boundaries.Insert(0, new NamedKpiResult("NeedleMinimum", FormattedNumberFactory.Create(min, numberFormat)));
                }

                double max = numericValues.Max();
                if (max > kpiResult.Boundaries.Last().Value.NumericValue)
                {
                    kpiResult.Boundaries.Add(new NamedKpiResult("NeedleMaximum", FormattedNumberFactory.Create(max, numberFormat)));
                }
            }

            NamedKpiResult minimum = kpiResult.Boundaries.SingleOrDefault(r => r.Title == "Minimum");
            if (minimum != null)
            {
                // Explicit Minimum and Maximum boundaries win. Anything beyond them is dropped,
                // including the needle extensions added above. SingleOrDefault throws if a title
                // appears twice.
                kpiResult.Boundaries.RemoveAll(b => b.Value.NumericValue < minimum.Value.NumericValue);
            }
            NamedKpiResult maximum = kpiResult.Boundaries.SingleOrDefault(r => r.Title == "Maximum");
            if (maximum != null)
            {
                kpiResult.Boundaries.RemoveAll(b => b.Value.NumericValue > maximum.Value.NumericValue);
            }
        }
    }
}
