/*
 * A job that reports whether the warehouse or cube is not initialized and lists any blocking
 * validation errors as read-only results.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public interface IInitializeModelValidationJob : IJob
    {
        bool WarehouseNotInitialized { get; }
        bool CubeNotInitialized { get; }
        IReadOnlyList<IValidationResult> BlockingErrors { get; }
    }
}
