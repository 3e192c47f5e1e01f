/*
 * Decides whether a Kpi needs regenerating, given a time and a conditional event evaluation
 * result.
 */
using System;
using GarmeFen.Resources.Kpis;

namespace GarmeFen.Resources.Events
{
    public interface IKpiRequiresRegenerationJudge
    {
        bool KpiRequiresRegeneration(Kpi kpi, DateTime time, ConditionalEventEvaluationResult result);
    }
}
