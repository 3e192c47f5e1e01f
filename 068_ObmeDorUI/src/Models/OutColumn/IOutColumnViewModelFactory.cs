/*
 * Creates an output column view model from either the step and column ids or the step and column
 * objects themselves.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.OutColumn
{
    public interface IOutColumnViewModelFactory
    {
        IOutColumnViewModel CreateOutColumnModel(Guid stepId, ColumnId columnId);

        IOutColumnViewModel CreateOutColumnModel(IStep step, IColumn column);
    }
}
