/*
 * Rebuilds the pipeline's keys from the loader's keys. Without a loader primary key the pipeline
 * primary key is cleared; otherwise the primary and additional key references are handed to the
 * keys populator.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

[SingleInstance(As = new[] { typeof(ICopyLoaderKeysToPipelineKeysUpdater) })]
internal class CopyLoaderKeysToPipelineKeysUpdater : ICopyLoaderKeysToPipelineKeysUpdater
{
	private readonly IPipelineKeysPopulator pipelineKeysPopulator;

	public CopyLoaderKeysToPipelineKeysUpdater(IPipelineKeysPopulator pipelineKeysPopulator)
	{
		this.pipelineKeysPopulator = pipelineKeysPopulator;
	}

	public void UpdatePipelineKeys(IPipeline pipeline)
	{
		if (pipeline.Loader.PrimaryKeyColumnId != null)
		{
			var schema = pipeline.Schema;
			var primaryKeyColumn = schema[pipeline.Loader.PrimaryKeyColumnId];
			// A column found in the pipeline schema gets a fresh reference built from it. A column
			// missing from the schema keeps the loader's stored reference instead.
			ILocalColumnReference primaryKeyReference = primaryKeyColumn == null
				? pipeline.Loader.PrimaryKeyColumnReference
				: new LocalColumnReference(primaryKeyColumn);
			pipelineKeysPopulator.PopulateKeys(pipeline, primaryKeyReference, AdditionalKeysList(pipeline, schema));
		}
		else
		{
			pipeline.ClearPrimaryKey();
		}
	}

	private static List<ILocalColumnReference> AdditionalKeysList(IPipeline pipeline,
	                                                              IPipelineTableSchema schema)
	{
		var additionalKeys = new List<ILocalColumnReference>();
		foreach (var key in pipeline.Loader.AdditionalKeyReferences)
		{
			var keyColumn = schema[key.ColumnId];
			// Each additional key gets the same fallback, and the loader's key order is kept.
			additionalKeys.Add(keyColumn == null
				? key
				: new LocalColumnReference(keyColumn));
		}

		return additionalKeys;
	}
}
