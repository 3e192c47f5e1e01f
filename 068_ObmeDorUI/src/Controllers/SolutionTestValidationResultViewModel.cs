/*
 * Pairs a validity flag with an optional message for the client.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers {
    [UsedInTypeScript]
    public class SolutionTestValidationResultViewModel {
        public string? Message { get; set; }
        public bool IsValid { get; set; }
    }
}
