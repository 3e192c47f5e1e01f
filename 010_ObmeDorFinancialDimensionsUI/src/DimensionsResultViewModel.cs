using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// What the source dimensions controller answers: the dimensions a connector reports, or the
    /// error that kept it from reading them.
    /// </summary>
    [UsedInTypeScript]
    public interface IDimensionsResultViewModel
    {
        bool IsSuccess { get; }
    }

    [UsedInTypeScript]
    public class DimensionsResultViewModel : IDimensionsResultViewModel
    {
        public DimensionsResultViewModel(IReadOnlyList<DimensionViewModel> dimensions)
        {
            Dimensions = dimensions;
        }

        public bool IsSuccess => true;

        public IReadOnlyList<DimensionViewModel> Dimensions { get; }
    }

    [UsedInTypeScript]
    public class DimensionsErrorResultViewModel : IDimensionsResultViewModel
    {
        public DimensionsErrorResultViewModel(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public bool IsSuccess => false;

        public string ErrorMessage { get; }
    }
}
