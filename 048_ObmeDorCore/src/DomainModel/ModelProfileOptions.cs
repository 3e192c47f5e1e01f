/*
 * Holds an option to prefer processed data when it exists; it is on by default.
 */
namespace ObmeDor.Core.DomainModel
{
    public class ModelProfileOptions
    {
        public bool UseProcessedDataIfAvailable { get; set; } = true;
    }
}
