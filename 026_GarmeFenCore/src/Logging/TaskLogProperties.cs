/*
 * Registered as a single shared ITaskLogProperties instance, it exposes four property-name
 * constants as a read-only list in TaggedProperties.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using Pelvazo.Collections;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Core.Logging
{
	[SingleInstance(As = new[] { typeof(ITaskLogProperties) })]
	public class TaskLogProperties : ITaskLogProperties
	{
		// nameof makes each constant's value equal to its own name, so PipelineName holds
		// "PipelineName".
		public const string PipelineName = nameof(PipelineName);
		public const string DatabaseScriptName = nameof(DatabaseScriptName);
		public const string DataSourceName = nameof(DataSourceName);
		public const string SourceTableName = nameof(SourceTableName);

		public IReadOnlyList<string> TaggedProperties { get; } = new[]
		{
			PipelineName,
			DatabaseScriptName,
			DataSourceName,
			SourceTableName
		}.ToReadOnly();
	}
}
