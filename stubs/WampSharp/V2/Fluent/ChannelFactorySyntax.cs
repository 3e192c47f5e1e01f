// Part of the WampSharp stand-in (not served here): the fluent way of building a client channel:
// factory.ConnectToRealm(realm).[transport](...).JsonSerialization(serializer).Authenticator(...).Build().
using System;
using Newtonsoft.Json;
using WampSharp.Binding;
using WampSharp.Core.Listener;
using WampSharp.V2.Binding;
using WampSharp.V2.Client;

namespace WampSharp.V2.Fluent
{
    public static class ChannelFactorySyntax
    {
        /// <summary>A realm is chosen; a transport comes next.</summary>
        public interface IRealmSyntax
        {
        }

        /// <summary>A transport is chosen; the serialization comes next.</summary>
        public interface ITransportSyntax
        {
        }

        /// <summary>The serialization is chosen; an authenticator may come next.</summary>
        public interface ISerializationSyntax : IBuildableSyntax
        {
        }

        /// <summary>An authenticator is chosen.</summary>
        public interface IAuthenticationSyntax : IBuildableSyntax
        {
        }

        public interface IBuildableSyntax
        {
            IWampChannel Build();
        }
    }

    /// <summary>The state of a channel being built; each step of the syntax fills in one part.</summary>
    internal sealed class ChannelBuilder : ChannelFactorySyntax.IRealmSyntax, WampSharp.WebSocket4Net.IWebSocket4NetTransportSyntax,
        ChannelFactorySyntax.ISerializationSyntax, ChannelFactorySyntax.IAuthenticationSyntax
    {
        public ChannelBuilder(WampChannelFactory factory, string realm)
        {
            Factory = factory;
            Realm = realm;
        }

        public WampChannelFactory Factory { get; }
        public string Realm { get; }
        public Func<IWampBinding, IControlledWampConnection> Transport { get; set; }
        public IWampBinding Binding { get; set; }
        public IWampClientAuthenticator Authenticator { get; set; }

        public IWampChannel Build()
        {
            var binding = Binding ?? new JTokenJsonBinding();
            return Factory.CreateChannel(Realm, Transport(binding), binding, Authenticator ?? new DefaultWampClientAuthenticator());
        }

        public static ChannelBuilder Of(object syntax) =>
            syntax as ChannelBuilder ?? throw new ArgumentException("Not a channel being built by this library", nameof(syntax));
    }

    public static class ChannelFactoryExtensions
    {
        public static ChannelFactorySyntax.IRealmSyntax ConnectToRealm(this WampChannelFactory factory, string realm) =>
            new ChannelBuilder(factory, realm);

        public static ChannelFactorySyntax.IAuthenticationSyntax Authenticator(this ChannelFactorySyntax.ISerializationSyntax syntax,
            IWampClientAuthenticator authenticator)
        {
            var builder = ChannelBuilder.Of(syntax);
            builder.Authenticator = authenticator;
            return builder;
        }
    }

    public static class NewtonsoftJsonChannelFactoryExtensions
    {
        /// <summary>JSON messages; call arguments and results are converted by <paramref name="serializer"/>.</summary>
        public static ChannelFactorySyntax.ISerializationSyntax JsonSerialization(this ChannelFactorySyntax.ITransportSyntax syntax,
            JsonSerializer serializer)
        {
            var builder = ChannelBuilder.Of(syntax);
            builder.Binding = new JTokenJsonBinding(serializer);
            return builder;
        }
    }
}
