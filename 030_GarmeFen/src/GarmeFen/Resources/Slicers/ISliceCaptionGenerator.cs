using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.Slicers
{
  /// <summary>
  /// Provides a simple interface for generating slicecaptions.
  /// This interface is used where directly passing the lambda
  /// version would not work for all possible use cases.
  /// </summary>
  public interface ISliceCaptionGenerator
  {
    /// <summary>
    /// Returns the caption shown for the given member in a slice.
    /// </summary>
    string Caption(IPelvazoMember member);
  }
}
