/*
 * Presents a warehouse initialization result to the TypeScript client as its result type plus an
 * error message chosen from that type.
 */
namespace ObmeDor.UI.Models;

using System.Diagnostics.CodeAnalysis;
using Pelvazo.Attributes;
using ObmeDor.UI.Helper;
using Pelvazo.Text;

[UsedInTypeScript]
[SuppressMessage("Minor Code Smell", "S2292:Trivial properties should be auto-implemented", Justification = "Used in the external project")]
public class WarehouseInitializationResultViewModel
{
    private readonly IWarehouseInitializationResult warehouseInitializationResult;

    public WarehouseInitializationResultViewModel(IWarehouseInitializationResult warehouseInitializationResult)
    {
        this.warehouseInitializationResult = warehouseInitializationResult;
    }

    public string? ErrorMessage
    {
        get
        {
            // Picks the message source by result type.
            switch (ResultType)
            {
                case WarehouseInitializationResultType.WarehouseInitializedButProcessScriptsFailed:
                    // When process scripts failed, all of their error messages are joined with the
                    // platform's newline into one string.
                    return warehouseInitializationResult.ProcessScriptExecutionErrorMessages.Join(System.Environment.NewLine);
                case WarehouseInitializationResultType.WarehouseNotInitialized:
                    // This branch expects the result to carry an initialization exception and
                    // reads its message without a null check.
                    return warehouseInitializationResult.InitializeException!.Message;
                // Any other result type gives no error message.
                default:
                    return null;
            }
        }
    }

    public WarehouseInitializationResultType ResultType => warehouseInitializationResult.ResultType;
}
