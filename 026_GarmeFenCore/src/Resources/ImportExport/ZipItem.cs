/*
 * Pairs a resource item with its extensionless zip path, which code in the same assembly may
 * rewrite to resolve clashes.
 */
namespace GarmeFen.Core.Resources.ImportExport
{
	public class ZipItem
	{
		public ZipItem(DisconnectedResourceItem<Resource> item, string filePathWithoutExtension)
		{
			Item = item;
			FilePathWithoutExtension = filePathWithoutExtension;
		}

		public DisconnectedResourceItem<Resource> Item { get; }

		public string FilePathWithoutExtension { get; internal set; }
	}
}
