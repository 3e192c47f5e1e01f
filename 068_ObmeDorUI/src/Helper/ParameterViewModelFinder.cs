/*
 * Wraps the user parameter with a given id from the parameter provider in a new view model.
 */
using ObmeDor.UI.Models.Parameters;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.DataSource;
using ObmeDor.UI.Resources;
using System;
using System.Linq;

namespace ObmeDor.UI.Helper
{
    public class ParameterViewModelFinder
    {
        private IParameterProvider parameterProvider;

        public ParameterViewModelFinder(IParameterProvider parameterProvider)
        {
            this.parameterProvider = parameterProvider;
        }

        public UserParameterViewModel FindParameterViewModel(Guid parameterId)
        {
            // Single throws InvalidOperationException when no user parameter or more than one has
            // this id, and each call builds a fresh view model.
            return new UserParameterViewModel(parameterProvider.UserParameters.Single(p => p.Id == parameterId));
        }
    }
}
