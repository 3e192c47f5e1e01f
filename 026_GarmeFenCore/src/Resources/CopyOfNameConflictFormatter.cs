using Pelvazo.Text;

namespace GarmeFen.Core.Resources
{
	/// <summary>
	/// Interface for dealing with name conflicts with the resources
	/// </summary>
	public class CopyOfNameConflictFormatter : INameConflictFormatter
	{
		/// <summary>
		/// Duplicates the resource name.  index is the number of the duplicate.
		/// </summary>
		public string GetNameForDuplicate(string originalName, int index)
		{
			// The first duplicate uses the plain copy text; later ones include the index, e.g.
			// index 2 gives the multiple form with 2.
			return (index == 1) ? CoreResourceText.CopyOfName.FormatWith(originalName) : CoreResourceText.CopyOfNameMultiple.FormatWith(originalName, index);
		}
	}
}
