/*
 * One connection-test outcome: a key, a result type and a message.
 */
namespace ObmeDor.SerializationModel
{
    public class STestConnectionResult
    {
        public string Key { get; set; }
        public SActionResultType Type { get; set; }
        public string Message { get; set; }
    }
}
