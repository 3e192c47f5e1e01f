/*
 * Holds one detected relationship between a foreign-key pipeline and a primary-key pipeline, with
 * the column mappings that link them. The mapping list is built once and grows only through
 * AddMapping. Mappings exposes that same list read-only, so readers see later additions.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public class DetectedRelationship : IDetectedRelationship
	{
		private readonly List<IDetectedRelationshipMapping> _mappings;

		/// <summary>
		/// Leaves origin, score and name at their defaults (the default enum value, 0 and null)
		/// until the setters assign them.
		/// </summary>
		public DetectedRelationship(IPipeline foreignKey, IPipeline primaryKey,
			IEnumerable<IDetectedRelationshipMapping> mappings)
		{
			ForeignKey = foreignKey;
			PrimaryKey = primaryKey;
			_mappings = mappings.ToList();
		}

		public DetectedRelationship(IPipeline foreignKey, IPipeline primaryKey,
			RelationshipOrigin detectionOrigin,
			double detectionScore,
			string name,
			IEnumerable<IDetectedRelationshipMapping> mappings)
		{
			ForeignKey = foreignKey;
			PrimaryKey = primaryKey;
			DetectionOrigin = detectionOrigin;
			DetectionScore = detectionScore;
			Name = name;
			_mappings = mappings.ToList();
		}

		#region IDetectedRelationship implementation

		public IPipeline ForeignKey { get; }

		public IPipeline PrimaryKey { get; }

		public IReadOnlyList<IDetectedRelationshipMapping> Mappings => _mappings;

		public RelationshipOrigin DetectionOrigin { get; set; }

		public string Name { get; set; }

		public double DetectionScore { get; set; }

		public void AddMapping(DetectedRelationshipMapping mapping)
		{
			_mappings.Add(mapping);
		}

		#endregion
	}
}
