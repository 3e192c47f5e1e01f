/*
 * Pairs an initialization result with its outcome enum. The result carries the outcome type,
 * process script error messages and an exception. The enum, exposed to JavaScript, has three
 * outcomes.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Helper;

public interface IWarehouseInitializationResult {
    WarehouseInitializationResultType ResultType { get; }
    IEnumerable<string> ProcessScriptExecutionErrorMessages { get; }
    Exception InitializeException { get; }
}

[JavaScriptEnum("ObmeDor.UI")]
public enum WarehouseInitializationResultType {
    WarehouseSuccessfullyInitialized,
    WarehouseInitializedButProcessScriptsFailed,
    WarehouseNotInitialized
}
