using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// The source tables whose deletes can and can't be captured (written from 061's SupportedSourceDeletesTablesConverter
	/// and the shape 068's upgraders write: two lists of STableId).
	/// </summary>
	public class SSupportedSourceDeleteTables
	{
		public List<STableId> SupportedTables { get; set; } = new List<STableId>();
		public List<STableId> UnsupportedTables { get; set; } = new List<STableId>();
	}
}
