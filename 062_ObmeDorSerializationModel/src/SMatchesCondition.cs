/*
 * One match condition: two flags plus optional condition text.
 */
namespace ObmeDor.SerializationModel
{
    public class SMatchesCondition
    {
        public bool IsZeroOrMore { get; set; }
        public bool IsSingle { get; set; }
        public string? StringCondition { get; set; }
    }
}
