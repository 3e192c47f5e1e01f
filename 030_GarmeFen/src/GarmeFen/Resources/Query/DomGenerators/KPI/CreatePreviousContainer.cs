/*
 * Marks the time members and sets of a query so that they point to an earlier period.
 * PreTraverseProcessNode attaches either a lag template (shift back by m_lag) or a parallel
 * template (the same position, m_lag periods back at a chosen level). PostTraverseProcessNode
 * returns true for time parts and for any part whose children returned true, and gives each of
 * them a new Guid. The only state that changes is m_kpiQuery.ParallelInLevel, which is overwritten
 * when it cannot be parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Resources.Kpis;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace GarmeFen.Resources.Query.DomGenerators.KPI
{
    /// <summary>
    /// Creates previous container if needed
    /// </summary>
    public class CreatePreviousContainer
    {
        /// <summary>
        /// Maps each parallel level to the time attribute type used to look up the matching
        /// hierarchy level; a ParallelLevel value missing here makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ParallelLevel, TimeAttributeType> _parallelLevelTypes =
            new Dictionary<ParallelLevel, TimeAttributeType>
            {
                { ParallelLevel.Year, TimeAttributeType.Years },
                { ParallelLevel.HalfYear, TimeAttributeType.HalfYears },
                { ParallelLevel.Quarter, TimeAttributeType.Quarters },
                { ParallelLevel.Month, TimeAttributeType.Months },
                { ParallelLevel.Week, TimeAttributeType.Weeks }
            };

        private readonly int m_lag;
        private readonly PreviousType m_previousType;
        private readonly ICubeDefinition m_cubeDef;
        private readonly KpiQuery m_kpiQuery;

        public CreatePreviousContainer (int lag, PreviousType previousType, ICubeDefinition cubeDef, KpiQuery kpiQuery)
        {
            m_lag = lag;
            m_previousType = previousType;
            m_cubeDef = cubeDef;
            m_kpiQuery = kpiQuery;
        }

        /// <summary>
        /// Adds Lag or Parallel node to time meber, set
        /// </summary>
        public void PreTraverseProcessNode (IQueryPart queryPart)
        {
            if (queryPart.IsTimeMemberOrSet(m_cubeDef)) {
                // Sets get the set variant of the template, so a set and a single member receive
                // different template resources.
                var templateInstance = GetPreviousPinTemplateInstance (queryPart, queryPart is ISet);
                // some set may contain already this template (e.g. YTDMonth), because the
                // generator can generate for example {{ Lag(6, []) } * { YTD(Month) }

                if (templateInstance != null
                    && ((ITemplateAugmentable) queryPart).TemplateInstances.None (ti => ti.TemplateResource.Id == templateInstance.TemplateResource.Id)) {

                    ((ITemplateAugmentable) queryPart).TemplateInstances.Add (templateInstance);
                }
            }
        }

        private TypedTemplateInstance GetPreviousPinTemplateInstance (IQueryPart queryPart, bool set)
        {
            TypedTemplateInstance pinInstance = null;

            // Any other PreviousType leaves pinInstance null, and the caller then adds nothing.
            if (m_previousType == PreviousType.PreviousMemberInPeriod) {
                pinInstance = TemplateInstanceCreation.CreateTemplateInstance ((set) ? SystemResources.LagSet : SystemResources.Lag);
                pinInstance.SetInstanceValue ("@Lag", m_lag);
            } else if (m_previousType == PreviousType.ParallelMemberInPreviousPeriod) {
                ParallelLevel parallelInLevel = ParallelLevel.Year;
                // An unknown or null name falls back to Year and is written back to the query, so
                // later reads see "Year".
                try { parallelInLevel = (ParallelLevel) Enum.Parse (typeof (ParallelLevel), m_kpiQuery.ParallelInLevel); }
                catch (ArgumentException) { m_kpiQuery.ParallelInLevel = parallelInLevel.ToString(); }

                // IsTimeMemberOrSet has already required exactly one dimensionality entry, so
                // First is that time hierarchy's name.
                var hierarchyName = (string) queryPart.Dimensionality.First (); // HACK: We need to have query part have dimensionality and only if trend
                var levelName = m_cubeDef.GetHierarchyLevelByAttributeType (hierarchyName, _parallelLevelTypes[parallelInLevel]);
                // A hierarchy without a level of the requested attribute type cannot be shifted,
                // so a localized error names its caption and the level.
                if (levelName == null) {
                    string message = ResourcesKpiText.Error_ParallelLevelNotFoundInHierarchy.FormatWith (
                        m_cubeDef.GetHierarchy (hierarchyName).Caption, parallelInLevel.GetLocalized ());
                    throw new LocalizedException ("Parallel level not found in " + hierarchyName + " hierarchy", message, message);
                }
                Level level = new Level (levelName);
                pinInstance = TemplateInstanceCreation.CreateTemplateInstance ((set) ? SystemResources.ParallelSet : SystemResources.ParallelMember);
                pinInstance.SetInstanceValue ("@Level", level);
                pinInstance.SetInstanceValue ("@Lag", m_lag);
            }
            return pinInstance;
        }

        public bool PostTraverseProcessNode (IQueryPart queryPart, bool childrenPostProcessResult)
        {
            // Returning true whenever a child did passes the result up the tree, so every ancestor
            // of a time part also gets a fresh Guid.
            if (childrenPostProcessResult || queryPart.IsTimeMemberOrSet(m_cubeDef)) {
                // This is helpful to distinguish which parts should be evaluated
                // in context of unknown function, like when client tries to parse
                // those function
                queryPart.Guid = Guid.NewGuid ();
                return true;
            }
            return false;
        }
    }
}
