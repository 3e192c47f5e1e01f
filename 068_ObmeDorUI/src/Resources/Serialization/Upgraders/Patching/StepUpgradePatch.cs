/*
 * Holds the lookups and calculations an upgrade adds to one pipeline step, identified by StepId;
 * both lists start empty and are filled by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.Patching
{
	public class StepUpgradePatch
	{
		public StepUpgradePatch (Guid stepId)
		{
			StepId       = stepId;
			Lookups      = new List<ILookupSettings>();
			Calculations = new List<ICalculationSettings>();
		}

		public Guid                        StepId       { get; }
		public List<ILookupSettings>       Lookups      { get; }
		public List<ICalculationSettings>  Calculations { get; }

		/// <summary>
		/// False for a patch whose lists are both empty.
		/// </summary>
		public bool HasChanges => Lookups.Any() || Calculations.Any();
	}
}
