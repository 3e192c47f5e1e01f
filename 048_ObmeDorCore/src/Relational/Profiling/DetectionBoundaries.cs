namespace ObmeDor.Core.Relational.Profiling
{
	/// <summary>
	/// The ascending cut points of a relationship detection score: below Negative a relationship is
	/// ruled out, from Possible it may be one, from Detected it is taken as one.
	/// </summary>
	public class DetectionBoundaries
	{
		public DetectionBoundaries(double negative, double possible, double detected)
		{
			this.Negative = negative;
			this.Possible = possible;
			this.Detected = detected;
		}

		public double Negative { get; }

		public double Possible { get; }

		public double Detected { get; }
	}
}
