/*
 * Command-line front end that runs one public method of ResourceManagement, chosen by name in
 * TaskName. Execute gets authentication cookies for Server and opens a ResourceManagement client
 * that writes to the console. It sets the user name and password as the client's security header.
 * It then looks up the method named by TaskName and fills that method's arguments from this
 * object's properties by parameter name. CommandLineDescription builds the help text from the same
 * set of methods, so a new public method on ResourceManagement becomes a task, with its option
 * names, without changes here.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using Serilog;
using GarmeFen.Client.com.alvazo.bi.webservices.v60.resource;
using Pelvazo.Text;
using Pelvazo.Reflection;
using Pelvazo.Exceptions;

namespace GarmeFen.Client
{
    public class ResourceManagementTool : ClientToolsParameters
    {
        public override string CommandLineDescription
        {
            get
            {
                var sb = new StringBuilder();
                // DeclaredOnly limits the list to public instance methods declared on
                // ResourceManagement itself, leaving out inherited ones.
                var results = typeof(ResourceManagement)
                    .GetMethods(BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance);
                foreach (var method in results)
                {
                    // Interface implementations such as Dispose compile as virtual, so this check
                    // keeps them out of the task list.
                    if (method.IsVirtual)
                        continue;
                    sb.AppendLine("-" + method.Name);
                    // Each parameter goes on its own line under the method; for example,
                    // parameters folderPath and importFilePath print as '  -folderPath' and '
                    // -importFilePath'.
                    sb.AppendLine(method.GetParameters().Join(Environment.NewLine, p => "  -" + p.Name));
                }
                return ClientText.ResourceManagment_Desc.FormatWith(sb.ToString());
            }

        }

        [CommandLineArg(ExampleValue = "ImportResources")]
        public string TaskName { get; set; }
        [CommandLineArg(ExampleValue = "Default Organization\\Public")]
        public string FolderPath { get; set; }
        [CommandLineArg(ExampleValue = @"C:\ResourcePackage.pelvazo")]
        public string ImportFilePath { get; set; }
        [CommandLineArg(ExampleValue = @"Default Organization\Public\Local Data Source")]
        public string DataSourcePath { get; set; }
        [CommandLineArg(ExampleValue = @"Default Organization\Public\Analysis")]
        public string ResourceName { get; set; }
        [CommandLineArg(ExampleValue = "GUID")]
        public string ParentSystemFolderId { get; set; }
        [CommandLineArg(ExampleValue = "Default Organization")]
        public string OrganizationName { get; set; }
        [CommandLineArg(ExampleValue = "Id")]
        public ResourcePropertyName PropertyName { get; set; }
        [CommandLineArg(ExampleValue = @"C:\Export.pelvazo")]
        public string ExportFilePath { get; set; }
        [CommandLineArg(ExampleValue = "false")]
        public bool FollowReferences { get; set; }
        [CommandLineArg(ExampleValue = "true")]
        public bool Encrypt { get; set; }
        [CommandLineArg(ExampleValue = "de")]
        public string Language { get; set; }

        [CommandLineArg(ExampleValue = "localhost")]
        public string AnalysisServicesServer { get; set; }

        [CommandLineArg(ExampleValue = "Pelvazo BI Training")]
        public string DefaultCube { get; set; }

        [CommandLineArg(ExampleValue = @"Domain\UserName")]
        public bool AlwaysConnectAsSpecifiedUser { get; set; }

        [CommandLineArg(ExampleValue = @"true")]
        public bool RunQueryAsLoggedInUser { get; set; }

        [CommandLineArg(ExampleValue = @"true")]
        public bool ApplicationPoolServiceAccount { get; set; }

        [CommandLineArg(ExampleValue = @"domainName")]
        public string Domain { get; set; }

        [CommandLineArg(ExampleValue = @"userName")]
        public string UserName { get; set; }

        [CommandLineArg(ExampleValue = @"password")]
        public string Password { get; set; }

        [CommandLineArg(ExampleValue = @"DatabaseName")]
        public string Database { get; set; }

        [CommandLineArg(ExampleValue = @"CubeName")]
        public string Cube { get; set; }

        [CommandLineArg(ExampleValue = @"C:\ResourceV1.xml")]
        public string FromFile { get; set; }
        [CommandLineArg(ExampleValue = @"C:\ResourceV2.xml")]
        public string ToFile { get; set; }

        public override void Execute()
        {
            // Server comes from ClientToolsParameters and is the base address for every service
            // call, so it is checked before any network work.
            if (Server.IsNullOrEmpty())
            {
                throw new ArgumentNullException("Server");
            }

            try
            {
                // The cookies from this challenge are passed to the client, so its requests carry
                // the session that the challenge set up.
                var cookies = WebServiceAuthHelper.ChallengeAndReceiveCookies(Server);
                using (var listener = new ConsoleTraceListener())
                {
                    using (var rm = new ResourceManagement(Server, cookies, listener))
                    {
                        rm.SetSecurityHeader(UserName, Password);
                        var method = GetMethod(rm);
                        if (method == null)
                            throw new InvalidOperationException("Unknown task name '" + TaskName + "'");
                        // Arguments are bound by name and in parameter order: folderPath is read
                        // from FolderPath. Every task parameter therefore needs a property whose
                        // name differs only in the case of its first letter.
                        var args = method.GetParameters()
                             .Select(p => this.GetPropertyValue(p.Name.CapitalizeFirstCharacter())).ToArray();

                        // Adds a handler that accepts a server certificate only when it has no SSL
                        // policy errors, before the task makes its calls.
                        System.Net.ServicePointManager.ServerCertificateValidationCallback +=
                            (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;
                        // Exceptions thrown inside the task arrive wrapped in
                        // TargetInvocationException and reach the catch below.
                        method.Invoke(rm, args);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the failure, then rethrows the same exception so the caller still gets it
                // with its stack.
                Log.Information(ex, ex.GetTextSimple());
                throw;
            }
        }
        /// <summary>
        /// Resolves TaskName with Type.GetMethod, an exact, case-sensitive match against public
        /// methods. An unknown name raises ArgumentException for TaskName, and an overloaded name
        /// makes GetMethod throw AmbiguousMatchException.
        /// </summary>
        private MethodInfo GetMethod(ResourceManagement rm)
        {
            var method = rm.GetType().GetMethod(TaskName);
            if (method == null)
                throw new ArgumentException("Value invalid.", "TaskName");
            return method;
        }
    }
}
