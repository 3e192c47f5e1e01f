namespace ObmeDor.CubeModel;

/// <summary>
/// A measure of a measure group: either a <see cref="CountMeasure"/> or a <see cref="CColumnMeasure"/>
/// (see <see cref="CubeMeasureExtensions.Match{T}"/>).
/// </summary>
public interface ICubeMeasure
{
}
