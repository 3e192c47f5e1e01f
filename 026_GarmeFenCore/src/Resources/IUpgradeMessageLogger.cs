/*
 * Sink receiving UpgradeMessage values; IResourceUpgrade's Upgrade and Downgrade take one.
 */
namespace GarmeFen.Core.Resources
{
	public interface IUpgradeMessageLogger
	{
		void Log(UpgradeMessage message);
	}
}
