/*
 * Holds the default settings for relationship detection. Each rule has negative, possible and
 * detected boundaries plus a weight, while the two rollup settings have boundaries only. The
 * detector passes this object to both the scorer and the relationship creator.
 */
namespace ObmeDor.Core.Relational.Profiling
{
	public class RelationshipDetectionOptions
	{
		/// <summary>
		/// By default data matching weighs 4, each ratio rule 2, word matching 1, and
		/// non-integer-key word matching 0.1.
		/// </summary>
		public WeightedDetectionBoundaries DataMatchRule { get; set; } = new(negative: 0.5, possible: 0.6, detected: 0.8, weight: 4);
		public WeightedDetectionBoundaries FKRatioRule { get; set; } = new(negative: 0.5, possible: 0.6, detected: 0.85, weight: 2);
		public WeightedDetectionBoundaries PKRatioRule { get; set; } = new(negative: 0.6, possible: 0.7, detected: 0.95, weight: 2);
		public WeightedDetectionBoundaries WordMatchRule { get; set; } = new(negative: 0, possible: 0.1, detected: 0.3, weight: 1);
		public WeightedDetectionBoundaries NonIntPkWordMatchRule { get; set; } = new(negative: 0, possible: 0.1, detected: 0.3, weight: 0.1);

		public DetectionBoundaries RollupScores { get; set; } = new(negative: 0.0, possible: 0.1, detected: 0.9);
		public DetectionBoundaries RollupCutoff { get; set; } = new(negative: 0.0, possible: 0.3, detected: 0.8);
	}


	/// <summary>
	/// Adds a weight, fixed at construction, to the three detection boundaries.
	/// </summary>
	public class WeightedDetectionBoundaries : DetectionBoundaries
	{
		public WeightedDetectionBoundaries(double negative, double possible, double detected, double weight) : base(negative, possible, detected)
		{
			this.Weight = weight;
		}


		public double Weight { get; }
	}
}
