using System;
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace GarmeFen.Resources.Charts
{
	/// <summary>
	/// Container for the <see cref="SeriesAppearance"/> settings, used for chart persistence.
	/// </summary>
	[Serializable]
	public class SeriesAppearanceContainer
	{
		/// <summary>
		/// Keys are tuples, so a lookup succeeds only when the key's tuple equality matches the
		/// stored one.
		/// </summary>
		private BiSerializableDictionary<Pelvazo.Query.CubeModel.IPelvazoTuple, SeriesAppearance> _series = new BiSerializableDictionary<Pelvazo.Query.CubeModel.IPelvazoTuple, SeriesAppearance>();

		/// <summary>
		/// The series settings, keyed by series key.
		/// </summary>
		public BiSerializableDictionary<Pelvazo.Query.CubeModel.IPelvazoTuple, SeriesAppearance> Series {
			get { return _series; }
			[ForXmlSerializationOnly]
			set { _series = value; }
		}

		/// <summary>
		/// All appearance settings in this container.
		/// </summary>
		public System.Collections.Generic.IEnumerable<SeriesAppearance> All {
			get {return Series.Values;}
		}

		/// <summary>
		/// Gets the <see cref="SeriesAppearance"/> settings for the specified series key.
		/// Returns null if the series key is not present.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns>The <see cref="SeriesAppearance"/> or <see langword="null" /> if not defined.</returns>
		public SeriesAppearance Get(Pelvazo.Query.CubeModel.IPelvazoTuple key)
		{
			// Get returns null when the key is missing, according to the summary above, so callers
			// must handle that case.
			return Series.Get(key);
		}

		/// <summary>
		/// Gets or creates the <see cref="SeriesAppearance"/> settings for the specified series key.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns>The <see cref="SeriesAppearance"/> settings to set up.</returns>
		/// <remarks>
		/// This method is useful if you want to add options to a position, and
		/// you don't want to have to handle null values.
		/// </remarks>
		public SeriesAppearance GetOrCreate(Pelvazo.Query.CubeModel.IPelvazoTuple key)
		{
			// On a miss this stores the new appearance, so later edits to it are saved with the
			// chart.
			return Series.GetOrCreateNew(key, () => new SeriesAppearance());
		}

		/// <summary>
		/// Adds or overwrites the specified series key position with the specified
		/// appearance settings.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="seriesAppearance">The series appearance.</param>
		public void Add(Pelvazo.Query.CubeModel.IPelvazoTuple key, SeriesAppearance seriesAppearance)
		{
			// Whether an existing key is overwritten depends on BiSerializableDictionary.Add.
			Series.Add(key, seriesAppearance);
		}

		/// <summary>
		/// Removes the series appearance for the specified series key.
		/// </summary>
		/// <param name="key">The key.</param>
		public void Remove(Pelvazo.Query.CubeModel.IPelvazoTuple key)
		{
			Series.Remove(key);
		}

		/// <summary>
		/// Removes all appearance settings in this container.
		/// </summary>
		public void Clear()
		{
			Series.Clear();
		}
	}
}
