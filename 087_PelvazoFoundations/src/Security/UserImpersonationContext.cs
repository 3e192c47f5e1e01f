using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Pelvazo.Security
{
    /// <summary>Code runs as some Windows account until the context is disposed.</summary>
    public abstract class UserImpersonationContext : IDisposable
    {
        public abstract void Dispose();
    }

    /// <summary>Runs as the account the thread already runs as: nothing to undo.</summary>
    public sealed class NoImpersonationContext : UserImpersonationContext
    {
        public override void Dispose()
        {
        }
    }

    /// <summary>
    /// Logs the given Windows account on and makes the current thread act as it until disposed. A logon that
    /// Windows refuses (or a system without Windows logons) throws a <see cref="Win32Exception"/>.
    /// </summary>
    public sealed class SpecificUserImpersonationContext : UserImpersonationContext
    {
        private const int LogonInteractive = 2;
        private const int DefaultProvider = 0;

        private IntPtr _token;
        private WindowsImpersonationContext _impersonation;

        public SpecificUserImpersonationContext(IImpersonationCredentials credentials)
        {
            if (credentials == null) throw new ArgumentNullException(nameof(credentials));
            var domain = string.IsNullOrEmpty(credentials.Domain) ? "." : credentials.Domain;
            bool loggedOn;
            try
            {
                loggedOn = NativeMethods.LogonUser(credentials.UserName, domain, credentials.Password, LogonInteractive, DefaultProvider, out _token);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                throw new Win32Exception($"Windows logon isn't available on this system, so {DomainUserNameExtensions.DomainUserName(credentials.Domain, credentials.UserName)} can't be impersonated.");
            }
            if (!loggedOn)
                throw new Win32Exception(Marshal.GetLastWin32Error());
            try
            {
                _impersonation = WindowsIdentity.Impersonate(_token);
            }
            catch
            {
                NativeMethods.CloseHandle(_token);
                _token = IntPtr.Zero;
                throw;
            }
        }

        public override void Dispose()
        {
            _impersonation?.Undo();
            _impersonation?.Dispose();
            _impersonation = null;
            if (_token != IntPtr.Zero)
            {
                NativeMethods.CloseHandle(_token);
                _token = IntPtr.Zero;
            }
        }

        private static class NativeMethods
        {
            [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            public static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

            [DllImport("kernel32.dll", SetLastError = true)]
            public static extern bool CloseHandle(IntPtr handle);
        }
    }

    /// <summary>Makes the impersonation context for a connection's account.</summary>
    public interface IUserImpersonationContextFactory
    {
        UserImpersonationContext Create(ConnectAsAccount connectAs, IImpersonationCredentials credentials);
    }

    /// <summary>Impersonates the given credentials for <see cref="ConnectAsAccount.Alternate"/>; other accounts need no impersonation.</summary>
    public class UserImpersonationContextFactory : IUserImpersonationContextFactory
    {
        public UserImpersonationContext Create(ConnectAsAccount connectAs, IImpersonationCredentials credentials)
        {
            if (connectAs != ConnectAsAccount.Alternate)
                return new NoImpersonationContext();
            if (credentials == null) throw new ArgumentNullException(nameof(credentials), "An alternate account needs credentials.");
            return new SpecificUserImpersonationContext(credentials);
        }
    }
}
