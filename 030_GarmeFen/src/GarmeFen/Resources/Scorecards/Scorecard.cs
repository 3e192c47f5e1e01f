/*
 * Defines the scorecard column keys and captions, the appearance settings of one item, the
 * gathering of translatable strings for a composite KPI, and the builder that evaluates a
 * scorecard. ScorecardLocalizationProvider collects strings from the generic resource, its query
 * parts, its rich-text title, its column captions and the caption of every item in the item tree.
 * ScorecardResultBuilder regenerates the scorecard's child filter providers, runs the parallel
 * evaluator over the tree, and then wraps the same scorecard in ScorecardResults.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Resources.Themes;
using DxScheduler = DevExpress.XtraScheduler;
using System.Linq;
using GarmeFen.Resources.RichTextObjects;
using System.Collections.Generic;
using System;
using System.Collections.Concurrent;
using System.Xml.Serialization;
using HtmlAgilityPack;
using GarmeFen.Core.Cultures;
using GarmeFen.Resources.Kpis;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings;
using GarmeFen.Resources.Query.DomGenerators.KPI;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Colors;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Olap.Query;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Query;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;
using Pelvazo.Threading;
using Pelvazo.Utilities;
using GarmeFen.Core.Localization.ResourceLocalization;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.Scorecards
{
    public static class ScorecardColumns
    {
        /// <summary>
        /// Captions are looked up in ScorecardText under "Label_" plus the column key, so Actual
        /// resolves to Label_Actual.
        /// </summary>
        private static LocalizableString Localize(string columnName) =>
            new LocalizableString(new ResxReference(typeof(ScorecardText), "Label_" + columnName));

        public static readonly IEnumerable<string> Mandatory = new List<string> {Name, Status};
        public static readonly IEnumerable<string> Primary = new List<string> {Actual, Target, Previous, Trend};

        /// <summary>
        /// Every key constant except Other has an entry here, so looking up Other in Captions finds
        /// nothing.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, LocalizableString> Captions = new Dictionary<string, LocalizableString>
        {
            {Name, Localize(Name)},
            {Actual, Localize(Actual)},
            {Target, Localize(Target)},
            {Anchor, Localize(Anchor)},
            {Variance, Localize(Variance)},
            {Previous, Localize(Previous)},
            {Trend, Localize(Trend)},
            {Weight, Localize(Weight)},
            {Status, Localize(Status)}
        };

        /// <summary>
        /// Anchor, Variance and Other are not part of the default column set.
        /// </summary>
        public static readonly IEnumerable<string> Default = new List<string>
        {
            Name,
            Actual,
            Target,
            Status,
            Previous,
            Trend,
            Weight
        };

    
        /// <summary>
        /// These are const, so the static lists above can use them even though they are declared
        /// later; as static readonly fields they would still be null when those lists are built,
        /// because static fields initialize in textual order.
        /// </summary>
        public const string Name = "Name";
        public const string Status = "Status";
        public const string Weight = "Weight";
        public const string Actual = "Actual";
        public const string Target = "Target";
        public const string Previous = "Previous";
        public const string Trend = "Trend";
        public const string Anchor = "Anchor";
        public const string Variance = "Variance";
        public const string Other = "Other";
    }

    /// <summary>
    /// Colors start as empty SerializableColor objects rather than null, and a new item is expanded
    /// with its values shown.
    /// </summary>
    [Serializable]
    public class ScorecardAppearance
    {
        /// <summary>
        /// Null means no custom caption; GetCaption then falls back to the KPI's name.
        /// </summary>
        public LocalizableString Caption { get; set; }
        public ResourceReference<Resource> DrillThroughLink { get; set; }
        public string Name { get; set; }
        public SerializableColor BackgroundColor { get; set; } = new SerializableColor();
        public SerializableColor TextColor { get; set; } = new SerializableColor();
        public bool Expanded { get; set; } = true;
        public bool ShowValues { get; set; } = true;
    }

    public class ScorecardLocalizationProvider : IResourceLocalizationProvider<CompositeKpi>
    {
        private readonly IResourceLocalizationProvider<Resource> _resourceLocalization;
        private readonly IQueryPartContainerLocalizationProvider _queryLocalization;
        private readonly IRichTextObjectContentLocalizationProvider _richTextLocalization;

        public ScorecardLocalizationProvider(IResourceLocalizationProvider<Resource> resourceLocalization,
            IQueryPartContainerLocalizationProvider queryLocalization, IRichTextObjectContentLocalizationProvider richTextLocalization)
        {
            _resourceLocalization = resourceLocalization;
            _queryLocalization = queryLocalization;
            _richTextLocalization = richTextLocalization;
        }

        public IEnumerable<ILocalizableString> LocalizableStrings(CompositeKpi resource)
        {
            // ColumnCaptions may be null and then adds nothing; the resource, query, title and
            // item-tree sources are always queried, and the item tree is walked in pre-order.
            return _resourceLocalization.LocalizableStrings(resource).Concat(_queryLocalization.LocalizableStrings(resource)).Concat(_richTextLocalization.LocalizableStringsInContent(resource.Title)).Concat(
                resource.ColumnCaptions?.Values.Cast<ILocalizableString>() ?? Enumerable.Empty<ILocalizableString>()).Concat(
                resource.ItemTree.PreOrder.Select(n => n.NodeValue.Appearance.Caption));
        }
    }

    public class ScorecardResultBuilder : IScorecardResultBuilder
    {
        private readonly IKpiEvaluationStrategy _evaluationStrategy;
        private readonly IKpiComponentProvider _componentProvider;
        private readonly CompositeKpi _scorecard;
        private readonly DegreeOfParallelismSetting _degreeOfParallelismSetting;
        private readonly ScorecardKpiThreads _scorecardKpiThreads;

        /// <summary>
        /// The five dependencies are only stored here; each call to Evaluate creates a new
        /// ScorecardEvaluator from them.
        /// </summary>
        public ScorecardResultBuilder(IKpiEvaluationStrategy evaluationStrategy,
            IKpiComponentProvider componentProvider, CompositeKpi scorecard, DegreeOfParallelismSetting degreeOfParallelismSetting, ScorecardKpiThreads scorecardKpiThreads)
        {
            _evaluationStrategy = evaluationStrategy;
            _componentProvider = componentProvider;
            _scorecard = scorecard;
            _degreeOfParallelismSetting = degreeOfParallelismSetting;
            _scorecardKpiThreads = scorecardKpiThreads;
        }

        // Traverses the ScorecardItemNodeInfo tree, evaluating KPIs into results
        public ITree<IScorecardResultNode> Evaluate()
        {
            // Filter providers are regenerated before the evaluator is created, so evaluation
            // works from the rebuilt providers.
            _scorecard.RegenerateChildFilterProviders();
            var scorecardEvaluator = new ScorecardEvaluator(_scorecard, _evaluationStrategy, _componentProvider, _degreeOfParallelismSetting, _scorecardKpiThreads);
            scorecardEvaluator.EvaluateInParallel();
            // The result is built from the scorecard, not from the evaluator, so the evaluator's
            // output reaches the caller only through the scorecard it was given.
            return new ScorecardResults(_scorecard);
        }
    }
}
