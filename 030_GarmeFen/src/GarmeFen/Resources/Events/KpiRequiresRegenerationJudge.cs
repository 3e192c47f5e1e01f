/*
 * Reports whether a KPI must be recomputed because a cube behind any of its connections was
 * processed after the given time.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Http;
using GarmeFen.Core.Security;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Kpis;
using Pelvazo.Query;

namespace GarmeFen.Resources.Events
{
	[SingleInstance(As = new[] { typeof(IKpiRequiresRegenerationJudge) })]
	public class KpiRequiresRegenerationJudge : IKpiRequiresRegenerationJudge
	{
	
		public bool KpiRequiresRegeneration(Kpi kpi, DateTime time, ConditionalEventEvaluationResult result)
		{
			foreach (var connection in kpi.Connections)
			{
				DateTime cubeLastProcessedTime;
				try
				{
					cubeLastProcessedTime = AmoDataManagerFactory.CreateAmoDataManager(connection).FetchCubeLastUpdated();
				}
				catch (OlapException)
				{
					// A failed cube lookup counts as needing regeneration instead of being
					// skipped.
					return true;
				}
				// The fetched time is treated as local and converted to UTC. The result keeps the
				// last time fetched, and the loop stops at the first one newer than time. A KPI
				// with no connections returns false.
				result.CubeLastProcessedTime = cubeLastProcessedTime = TimeZoneInfo.ConvertTimeToUtc(cubeLastProcessedTime, TimeZoneInfo.Local);

				if (cubeLastProcessedTime > time)
				{
					return true;
				}
			}

			return false;
		}
	}
}
