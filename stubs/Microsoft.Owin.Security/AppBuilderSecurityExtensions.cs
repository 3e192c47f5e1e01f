// Stand-in for Microsoft.Owin.Security's IAppBuilder extensions (the package can't be had here), written from the
// callers: the default sign-in type and the data protectors of the pipeline.
using System;
using Microsoft.Owin.Security.DataProtection;

namespace Owin
{
    public static class AppBuilderSecurityExtensions
    {
        private const string SignInAsKey = "Microsoft.Owin.Security.Constants.DefaultSignInAsAuthenticationType";

        public static void SetDefaultSignInAsAuthenticationType(this IAppBuilder app, string authenticationType)
            => app.Properties[SignInAsKey] = authenticationType ?? throw new ArgumentNullException(nameof(authenticationType));

        public static string GetDefaultSignInAsAuthenticationType(this IAppBuilder app)
            => app.Properties.TryGetValue(SignInAsKey, out var value) && value is string type
                ? type
                : throw new InvalidOperationException("No default sign-in authentication type was set (SetDefaultSignInAsAuthenticationType).");
    }

    public static class AppBuilderExtensions
    {
        private const string ProviderKey = "security.DataProtectionProvider";

        public static void SetDataProtectionProvider(this IAppBuilder app, IDataProtectionProvider dataProtectionProvider)
            => app.Properties[ProviderKey] = dataProtectionProvider;

        public static IDataProtectionProvider GetDataProtectionProvider(this IAppBuilder app)
            => app.Properties.TryGetValue(ProviderKey, out var value) ? value as IDataProtectionProvider : null;

        /// <summary>A protector from the pipeline's provider, else one under a key made for this process.</summary>
        public static IDataProtector CreateDataProtector(this IAppBuilder app, params string[] purposes)
            => (app.GetDataProtectionProvider() ?? new ProcessKeyDataProtectionProvider()).Create(purposes);
    }
}
