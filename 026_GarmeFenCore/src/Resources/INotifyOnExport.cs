/*
 * Contract with one parameterless OnExport callback for types that react to export.
 */
namespace GarmeFen.Core.Resources
{
	public interface INotifyOnExport
	{
		void OnExport();
	}
}
