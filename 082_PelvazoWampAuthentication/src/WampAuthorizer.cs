/*
 * Adapts an IAuthorizer to WampSharp's IWampAuthorizer by forwarding each check with only its URI.
 * The register, call, publish and subscribe options are dropped, so each decision depends on the
 * procedure or topic alone.
 */
using WampSharp.V2.Authentication;
using WampSharp.V2.Core.Contracts;

namespace Pelvazo.Wamp.Authentication
{
  internal class WampAuthorizer : IWampAuthorizer
  {
    private readonly IAuthorizer m_Authorizer;

    public WampAuthorizer(IAuthorizer authorizer)
    {
      m_Authorizer = authorizer;
    }

    public bool CanRegister(RegisterOptions options, string procedure)
    {
      return m_Authorizer.CanRegister(procedure);
    }

    public bool CanCall(CallOptions options, string procedure)
    {
      return m_Authorizer.CanCall(procedure);
    }

    public bool CanPublish(PublishOptions options, string topicUri)
    {
      return m_Authorizer.CanPublish(topicUri);
    }

    public bool CanSubscribe(SubscribeOptions options, string topicUri)
    {
      return m_Authorizer.CanSubscribe(topicUri);
    }
  }
}
