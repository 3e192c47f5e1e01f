/*
 * Read-only view of a dimension, exposing only its typed code and its name.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.Metadata;


public interface IDynamicsNavDimension
{
	public DynamicsNavDimensionCode Code { get; }
	public string                      Name { get; }
}
