/*
 * Container module that maps IClientMessenger to the SignalR session client messenger in any
 * container that loads it.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.UI.ClientMessaging;

namespace ObmeDor.UI
{
    public class ModellerSessionModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<SignalRSessionClientMessenger>()
                .As<IClientMessenger>();
        }
    }
}
