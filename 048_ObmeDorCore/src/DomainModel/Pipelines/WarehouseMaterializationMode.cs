namespace ObmeDor.Core.DomainModel.Pipelines
{
	public enum WarehouseMaterializationMode
	{
		/// <summary>
		/// How warehouse data is materialized: as a table, as a view, or with change tracking.
		/// </summary>
		Table,

		View,

		TrackChanges,

		/// <summary>
		/// A table laid out for reporting (the pipeline asks for it when optimizing for warehouse reporting is on).
		/// </summary>
		TableOptimizedForReporting
	}
}
