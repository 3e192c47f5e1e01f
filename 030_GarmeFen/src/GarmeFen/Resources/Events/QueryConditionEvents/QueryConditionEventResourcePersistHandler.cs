/*
 * Registers the cube-connection-requiring persist handler, unchanged, as the single persist
 * handler for query condition events.
 */
using Autofac;
using Autofac.AttributeExtensions;


using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;


namespace GarmeFen.Resources.Events.QueryConditionEvents
	{
	[SingleInstanceAttribute(As = new[] { typeof(IResourcePersistHandler<QueryConditionEvent>) })]
	public class QueryConditionEventResourcePersistHandler : RequiresACubeConnectionResourcePersistHandler<QueryConditionEvent>
		{
		}
	}
