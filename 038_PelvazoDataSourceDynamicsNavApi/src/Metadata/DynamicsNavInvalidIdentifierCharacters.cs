namespace Pelvazo.DataSource.DynamicsNav.Api.Metadata
{
    public class DynamicsNavInvalidIdentifierCharacters : Pelvazo.Primitives.TypedString
    {
        public DynamicsNavInvalidIdentifierCharacters(string value) : base(value) { }
        /// <summary>
        /// One entry for each character of the value; an empty value gives an empty array.
        /// </summary>
        public char[] GetChars() => Value.ToCharArray();
    }
}
