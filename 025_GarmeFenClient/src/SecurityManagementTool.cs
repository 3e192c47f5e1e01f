/*
 * Command-line front end that runs one public method of SecurityManagement, chosen by TaskName,
 * and fills its arguments from this object's properties by parameter name. Execute authenticates
 * against Server and opens the client with a console listener. It sets the security header from
 * UserName and Password, then invokes the method. Failures are logged at verbose level and
 * rethrown. CommandLineDescription lists the available tasks and their option names from the same
 * set of methods.
 */
using Serilog;
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using GarmeFen.Client.com.alvazo.bi.webservices.v60.security;
using Pelvazo.Text;
using System.Diagnostics;
using Pelvazo.Reflection;



namespace GarmeFen.Client
{
    public class SecurityManagementTool : ClientToolsParameters
    {
        public override string CommandLineDescription
        {
            get
            {
                var sb = new StringBuilder();
                var results = typeof(SecurityManagement)
                    .GetMethods(BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance);
                foreach (var method in results)
                {
                    // Skips virtual methods, which drops Dispose because interface implementations
                    // compile as virtual.
                    if (method.IsVirtual)
                        continue;
                    sb.AppendLine("-" + method.Name);
                    sb.AppendLine(method.GetParameters().Join(Environment.NewLine, p => "  -" + p.Name));
                }
                return ClientText.SecurityManagement_Desc.FormatWith(sb.ToString());
            }

        }

        [CommandLineArg(ExampleValue = "ImportResources")]
        public string TaskName { get; set; }

        [CommandLineArg(ExampleValue = "New Organization")]
        public string OrganizationName { get; set; }

        [CommandLineArg(ExampleValue = @"domain\username")]
        public string UserGroupName { get; set; }

        [CommandLineArg(ExampleValue = @"domain\groupname")]
        public string GroupName { get; set; }

        [CommandLineArg(ExampleValue = "true")]
        public bool RemoveExistingRoles { get; set; }

        [CommandLineArg(ExampleValue = "Consumer,Designer")]
        public string ListRoleNames { get; set; }

        /// <summary>
        /// Not an option itself: methods with a roleNames parameter read their value through this
        /// property. A null list gives an empty array; 'Consumer,Designer' gives two names.
        /// </summary>
        public string[] RoleNames
        {
            get { return ListRoleNames == null ? new string[0] : ListRoleNames.Split(","); }
        }

        [CommandLineArg(ExampleValue = @"Default Organization\Public\Resource1")]
        public string ResourcePath { get; set; }

        [CommandLineArg(ExampleValue = "true")]
        public bool CopyPolicy { get; set; }

        [CommandLineArg(ExampleValue = @"Default Organization\Daily Dashboard")]
        public string HomepageResourcePath { get; set; }

        [CommandLineArg(ExampleValue = @"Default Organization\Skins\Corporate")]
        public string SkinResourcePath { get; set; }

        [CommandLineArg(ExampleValue = "en")]
        public string DefaultCulture { get; set; }

        [CommandLineArg(ExampleValue = "Pelvazo Business Intelligence")]
        public string ApplicationName { get; set; }

        [CommandLineArg(ExampleValue = @"Consoto\admin")]
        public string UserName { get; set; }

        [CommandLineArg(ExampleValue = "password123")]
        public string Password { get; set; }

        public override void Execute()
        {
            if (Server.IsNullOrEmpty())
            {
                throw new ArgumentNullException("Server");
            }

            try
            {
                var cookies = WebServiceAuthHelper.ChallengeAndReceiveCookies(Server);
                using (var listener = new ConsoleTraceListener())
                {
                    using (var sec = new SecurityManagement(Server, cookies, listener))
                    {
                        sec.SetSecurityHeader(UserName, Password);
                        // Type.GetMethod matches the name exactly and case-sensitively and returns
                        // null for an unknown name, which the next line reports.
                        var method = sec.GetType().GetMethod(TaskName);
                        if (method == null)
                            throw new InvalidOperationException("Unknown task name '" + TaskName + "'");
                        // Maps parameter names to properties by capitalizing the first letter:
                        // organizationName reads OrganizationName, and roleNames reads RoleNames.
                        var args = method.GetParameters()
                             .Select(p => this.GetPropertyValue(p.Name.CapitalizeFirstCharacter())).ToArray();
                        // Accepts a server certificate only when it has no SSL policy errors; the
                        // handler is added to the process-wide callback before the call.
                        ServicePointManager.ServerCertificateValidationCallback +=
                            (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;
                        method.Invoke(sec, args);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs with the task name as a structured property, then rethrows the original
                // exception.
                Log.Verbose(ex, "Error performing {TaskName} in security management", TaskName);
                throw;
            }
        }
    }
}
