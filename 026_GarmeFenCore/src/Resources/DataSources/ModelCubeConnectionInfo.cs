using System;

namespace GarmeFen.Core.Resources.DataSources;

/// <summary>
/// Where a model's cube is: the model server resource and the database on it (068's
/// ModelCubeConnectionResolver makes it; 028's Excel query mapping reads it).
/// </summary>
public class ModelCubeConnectionInfo
{
	public ModelCubeConnectionInfo(Guid modelServerId, string database)
	{
		ModelServerId = modelServerId;
		Database = database;
	}

	public Guid ModelServerId { get; }

	public string Database { get; }
}
