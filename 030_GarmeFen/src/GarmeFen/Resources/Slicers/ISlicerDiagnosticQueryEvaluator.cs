/*
 * Evaluates a function for a cube connection and passes back its typed result.
 */
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.Slicers
{
  public interface ISlicerDiagnosticQueryEvaluator
  {
    T Evaluate<T>(ICubeConnectionInfo connection, Func<T> func);
  }
}
