/*
 * Collation defined by its sort method, resolved through SSortMethodExtensions.Match.
 */
namespace ObmeDor.SerializationModel
{
    public class SCollation
    {
        public SSortMethod SortMethod { get; set; }
    }
}
