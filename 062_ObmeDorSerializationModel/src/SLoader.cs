using Pelvazo.Attributes;

namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// Base of all loaders.
	/// </summary>
	public abstract class SLoader
	{
		public SStepDataInfo DataInfo { get; set; }
		/// <summary>
		/// Superseded by 'AdditionalKeyReferences', but still filled in for old models.
		/// </summary>
		[CanBeNull]
		public SColumnReference PrimaryKeyColumnReference { get; set; }
		/// <summary>
		/// Replaces the single primary key reference above; that one is still filled in for old
		/// models.
		/// </summary>
		public IEnumerable<SColumnReference> AdditionalKeyReferences { get; set; }
	}
}
