/*
 * Outcome of an action, with a success flag, a separate warning flag and an optional message.
 */
namespace ObmeDor.SerializationModel
{
    public class SActionResult
    {
        public bool WasSuccessful { get; set; }

        public bool Warning { get; set; }

        public string? Message { get; set; }
    }
}
