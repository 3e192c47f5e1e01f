/*
 * Adds the physical column name only when it is needed to tell apart columns whose friendly names
 * clash.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.Source;

public class SuffixPhysicalNameOnClashColumnDisplayNameGenerator : SuffixPhysicalNameToColumnDisplayNameGenerator {
	
	private readonly ILookup<string, SourceSchemaColumn> _lookup;

	public SuffixPhysicalNameOnClashColumnDisplayNameGenerator(IEnumerable<SourceSchemaColumn> allColumns, IFriendlyNameGenerator friendlyNameGenerator) : base(friendlyNameGenerator) {
		// Built once from every column; a column outside this set gets an empty group, so it is
		// never suffixed.
		_lookup = allColumns.ToLookup(GenerateInitialDisplayName);
	}

	protected override bool ShouldSuffixPhysicalName(string initialDisplayName, string columnName) {
		
		bool hasClashingDisplayName = _lookup[initialDisplayName].Count() > 1;
		
		// Example: CUST_ID and CUSTNO both named "Customer" become "Customer (CUST_ID)" and
		// "Customer (CUSTNO)".
		return (initialDisplayName != columnName) && hasClashingDisplayName;
	}

}
