/*
 * Builds a column display name from the friendly-name generator and may append the physical name
 * in brackets. This base class appends it whenever the two differ. Subclasses can narrow that rule
 * by overriding ShouldSuffixPhysicalName.
 */
namespace ObmeDor.Core.Source;

public class SuffixPhysicalNameToColumnDisplayNameGenerator {
	
	private IFriendlyNameGenerator _friendlyNameGenerator;
	
	public SuffixPhysicalNameToColumnDisplayNameGenerator(IFriendlyNameGenerator friendlyNameGenerator) {
		_friendlyNameGenerator = friendlyNameGenerator;
	}

	public string GetFriendlyName(SourceSchemaColumn objectWithCaptionAndName) {
		string initialDisplayName = GenerateInitialDisplayName(objectWithCaptionAndName);

		if (!ShouldSuffixPhysicalName(initialDisplayName, objectWithCaptionAndName.Name)) {
			return initialDisplayName;
		}

		// Only the friendly part is trimmed, so "Order Date " with name ORD_DT gives "Order Date
		// (ORD_DT)".
		return initialDisplayName.Trim() + " (" + objectWithCaptionAndName.Name + ")";
	}

	protected virtual bool ShouldSuffixPhysicalName(string initialDisplayName, string columnName) {
		return (initialDisplayName != columnName);
	}

	/// <summary>
	/// Protected so that subclasses can call it from their own constructors; by then the base
	/// constructor has already set the generator.
	/// </summary>
	protected string GenerateInitialDisplayName(SourceSchemaColumn column) {
		return _friendlyNameGenerator.GetFriendlyName(column);
	}



}
