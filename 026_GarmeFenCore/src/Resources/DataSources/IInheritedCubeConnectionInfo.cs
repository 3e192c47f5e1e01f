namespace GarmeFen.Core.Resources.DataSources;

/// <summary>
/// A cube connection a resource takes over from another resource (068's ModelResourceCubeConnectionInfo
/// reads it from the model's server) rather than holding its own server settings; 028/030 test for it.
/// </summary>
public interface IInheritedCubeConnectionInfo : ICubeConnectionInfo
{
}
