/*
 * Serves as an abstract, serializable base for events that are at once resources and conditions.
 * Each subclass must report whether it can currently be evaluated and what condition behavior it
 * has.
 */
using System;
using Autofac;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;
using Pelvazo.Utilities;
using GarmeFen.Core.Logging;
using Pelvazo.Collections;
using GarmeFen.Core.Security;
using ResourceReference = GarmeFen.Core.Resources.SerializationModels.ResourceReference;

namespace GarmeFen.Resources.Events
{
	[Serializable]
	public abstract class PelvazoEvent : Resource, ICondition
	{
		public abstract bool CanEvaluate { get; }
		public abstract ConditionBehavior Behavior { get; }
	}
}
