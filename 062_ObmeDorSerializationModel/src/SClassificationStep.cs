/*
 * Step holding classification settings, which are the column and its rules.
 */
namespace ObmeDor.SerializationModel
{
    public class SClassificationStep : SStep
    {
        public SClassificationSettings ClassificationSettings { get; set; }
    }
}
