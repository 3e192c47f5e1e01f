using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.Events;

namespace GarmeFen.Resources.Events
{
	/// <summary>
	/// We don't need a condition to change, since we don't use it. Thus CanEvaluate is always true.
	/// </summary>
	[SingleInstance(AsImplementedInterfaces = false)]
	public class PersistenceCleanupCondition : ICondition
	{
		/// <summary>
		/// Always evaluable because the condition carries no data that could become invalid.
		/// </summary>
		public bool CanEvaluate => true;
	}
}
