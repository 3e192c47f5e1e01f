/*
 * Query design view state that exposes the current design, sets the current cube connection and
 * returns a placeholder diagnosis.
 */
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Portal.QueryDesign
{
	public interface IQueryDesignViewState
	{
		QueryDesignState QueryDesign { get; }
		void SetCurrentConnection(ICubeConnectionInfo connection);
		QueryPlaceholderDiagnosis QueryPlaceholderDiagnosis();
	}
}
