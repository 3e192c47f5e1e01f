// Stand-in for Microsoft.Owin.Security.Notifications and .Provider (the package can't be had here), written from
// the callers: what sign-in middleware hands the application at each step of a protocol exchange.
using System;
using Microsoft.Owin.Security.Provider;

namespace Microsoft.Owin.Security.Provider
{
    public abstract class BaseContext
    {
        protected BaseContext(IOwinContext context) => OwinContext = context;

        public IOwinContext OwinContext { get; }
        public IOwinRequest Request => OwinContext.Request;
        public IOwinResponse Response => OwinContext.Response;
    }

    public abstract class BaseContext<TOptions> : BaseContext
    {
        protected BaseContext(IOwinContext context, TOptions options) : base(context) => Options = options;

        public TOptions Options { get; }
    }

    public abstract class EndpointContext<TOptions> : BaseContext<TOptions>
    {
        protected EndpointContext(IOwinContext context, TOptions options) : base(context, options)
        {
        }

        public bool IsRequestCompleted { get; private set; }
        public void RequestCompleted() => IsRequestCompleted = true;
    }
}

namespace Microsoft.Owin.Security.Notifications
{
    public enum NotificationResultState
    {
        Continue,
        Skipped,
        HandledResponse,
    }

    public class BaseNotification<TOptions> : BaseContext<TOptions>
    {
        protected BaseNotification(IOwinContext context, TOptions options) : base(context, options)
        {
        }

        public NotificationResultState State { get; set; }
        public bool HandledResponse => State == NotificationResultState.HandledResponse;
        public bool Skipped => State == NotificationResultState.Skipped;

        /// <summary>The application answered the request; the middleware does nothing more with it.</summary>
        public void HandleResponse() => State = NotificationResultState.HandledResponse;

        /// <summary>The middleware stops here and the request goes on to the next middleware.</summary>
        public void SkipToNextMiddleware() => State = NotificationResultState.Skipped;
    }

    public class MessageReceivedNotification<TMessage, TOptions> : BaseNotification<TOptions>
    {
        public MessageReceivedNotification(IOwinContext context, TOptions options) : base(context, options)
        {
        }

        public TMessage ProtocolMessage { get; set; }
    }

    public class SecurityTokenReceivedNotification<TMessage, TOptions> : BaseNotification<TOptions>
    {
        public SecurityTokenReceivedNotification(IOwinContext context, TOptions options) : base(context, options)
        {
        }

        public TMessage ProtocolMessage { get; set; }
    }

    public class SecurityTokenValidatedNotification<TMessage, TOptions> : BaseNotification<TOptions>
    {
        public SecurityTokenValidatedNotification(IOwinContext context, TOptions options) : base(context, options)
        {
        }

        public AuthenticationTicket AuthenticationTicket { get; set; }
        public TMessage ProtocolMessage { get; set; }
    }

    public class AuthenticationFailedNotification<TMessage, TOptions> : BaseNotification<TOptions>
    {
        public AuthenticationFailedNotification(IOwinContext context, TOptions options) : base(context, options)
        {
        }

        public Exception Exception { get; set; }
        public TMessage ProtocolMessage { get; set; }
    }

    public class RedirectToIdentityProviderNotification<TMessage, TOptions> : BaseNotification<TOptions>
    {
        public RedirectToIdentityProviderNotification(IOwinContext context, TOptions options) : base(context, options)
        {
        }

        public TMessage ProtocolMessage { get; set; }
    }
}
