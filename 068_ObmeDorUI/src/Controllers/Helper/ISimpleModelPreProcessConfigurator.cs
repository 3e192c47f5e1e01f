/*
 * Declares one parameterless asynchronous step that configures a model.
 */
using System.Threading.Tasks;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface ISimpleModelPreProcessConfigurator
    {
        Task ConfigureModel();
    }
}
