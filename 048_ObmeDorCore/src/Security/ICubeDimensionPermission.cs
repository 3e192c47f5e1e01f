/*
 * States whether access to one cube dimension is allowed and whether the permission is dynamic.
 */
using OneOf;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.Security
{
	
	public interface ICubeDimensionPermission
	{
		CubeDimensionId CubeDimensionId { get; }
		bool AllowAccess { get; }
		bool IsDynamic { get; }
	}
}
