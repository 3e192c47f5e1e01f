/*
 * Turns a live IIS ApplicationPool into an ApplicationPoolModel by copying its name, its
 * process-model identity settings and its state.
 */
using Microsoft.Web.Administration;

namespace Pelvazo.IisManager.Models
{
    public class ApplicationPoolModelFactory
    {
        public ApplicationPoolModel Create(ApplicationPool applicationPool)
        {
            // The model receives the process model's UserName and Password as they are read, so it
            // carries the pool's credentials along with it.
            return new ApplicationPoolModel()
                   {
                       Name = applicationPool.Name,
                       IdentityType = applicationPool.ProcessModel.IdentityType,
                       UserName = applicationPool.ProcessModel.UserName,
                       Password = applicationPool.ProcessModel.Password,
                       State = applicationPool.GetStateSafe()
                   };
        }
    }
}
