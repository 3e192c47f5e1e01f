namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// A localized text: one translation per culture, the default-culture text under the culture
	/// name "default".
	/// </summary>
	public class SLocalizableString
	{
		public Guid Differentiator { get; set; }
		public IList<STranslation> Translations { get; set; } = new List<STranslation>();
	}

	public class STranslation
	{
		public string Culture { get; set; }
		public string Value { get; set; }
	}
}
