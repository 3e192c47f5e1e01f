/*
 * Appends a generated MDX section to a cube's calculation script on an Analysis Services server,
 * keyed by a script id so that each id owns one section. DeployExpressions opens a server
 * connection and returns at once for a tabular-mode server. Otherwise it takes the first cube of
 * the named database, creates a default script holding only CALCULATE when there is none, rewrites
 * the text of that script's first command, and saves the script. Replacing an existing section
 * relies on a regex built from the same begin and end tokens that are written out.
 */
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices;
using Microsoft.AnalysisServices.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;
using Pelvazo.Text;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    /// <summary>
    /// Autofac keeps one shared instance and hands it out for both interfaces.
    /// </summary>
    [SingleInstance(As = new []{ typeof(IAnalysisServicesExpressionDeployer), typeof(ObmeDor.Core.Cube.ICanDeployExpressions<IAnalysisServicesServerConnectionInfo>) })]
    public class AnalysisServicesExpressionDeployer : IAnalysisServicesExpressionDeployer
    {
        private readonly IAmoServerConnectionFactory _connectionFactory;

        public AnalysisServicesExpressionDeployer(IAmoServerConnectionFactory connectionFactory)
        {
            _connectionFactory = connectionFactory;
        }

        public void DeployExpressions(IAnalysisServicesServerConnectionInfo connectionInfo, IReadOnlyDatabaseOwner databaseOwner, string mdx, string scriptId)
        {
            using (var server = _connectionFactory.Create(connectionInfo))
            {
                // This is a local function, so the lookup runs only after the tabular check has
                // passed.
                Database GetDatabase() => server.Databases.FindByName(databaseOwner.DatabaseName);

                if (ShouldNotDeployExpressions(server)) return;
                // Only the first cube of the database receives the expressions.
                var cube = GetDatabase().Cubes[0];
                EnsureDefaultScriptExists(cube);
                UpdateMdxScript(cube, mdx, scriptId);
                // Edits to the command text stay in the local object until this call saves the
                // default script on the server.
                cube.DefaultMdxScript.Update();
            }
        }

        private static bool ShouldNotDeployExpressions(Microsoft.AnalysisServices.Server server)
        {
            return server.ServerMode == ServerMode.Tabular;
        }

        private static void EnsureDefaultScriptExists(Cube cube)
        {
            if (cube.DefaultMdxScript != null) return;
            // The next line reaches the new script through DefaultMdxScript, so this added script
            // is taken as the default. cube.Update() then saves it before the section is written.
            cube.MdxScripts.Add("PelvazoGenerated");
            cube.DefaultMdxScript.Commands.Add(new Command("CALCULATE;"));
            cube.Update();
        }

        private static void UpdateMdxScript(Cube cube, string mdx, string scriptId)
        {
            // Only the first command's text is rewritten; any further commands in the script stay
            // as they are.
            var command = cube.DefaultMdxScript.Commands[0];

            command.Text = GenerateNewCommand(command.Text, mdx, scriptId);
        }

        // Any earlier section for this scriptId is cut out, then a fresh one is added at the end,
        // so running this again replaces the section instead of adding a second copy. For scriptId
        // "Sales" the section reads "--GarmeFen Sales Generated Section Begin\n" + mdx +
        // "\n--GarmeFen Sales Generated Section End\n".
        private static string GenerateNewCommand(string oldCommand, string newDeclarations, string scriptId)
        {
            var scaffold = oldCommand.Replace(PelvazoSectionPattern(scriptId), string.Empty);

            return
                scaffold + "\n" +
                GarmeFenSectionBeginToken(scriptId) + "\n" +
                newDeclarations + "\n" +
                GarmeFenSectionEndToken(scriptId) + "\n";
        }

        private static string GarmeFenSectionBeginToken(string scriptId) => GarmeFenSectionToken(scriptId, "Begin");
        private static string GarmeFenSectionEndToken(string scriptId) => GarmeFenSectionToken(scriptId, "End");

        private static string GarmeFenSectionToken(string scriptId, string suffix)
        {
            // An empty or null scriptId gives "--GarmeFen Generated Section Begin", with no
            // double space.
            var scriptIdSegment = scriptId.IsNullOrEmpty() ? string.Empty : " " + scriptId;
            return "--GarmeFen" + scriptIdSegment + " Generated Section " + suffix;
        }

        private static string GarmeFenSectionBeginTokenPattern(string scriptId) => GarmeFenSectionTokenPattern(scriptId, "Begin");
        private static string GarmeFenSectionEndTokenPattern(string scriptId) => GarmeFenSectionTokenPattern(scriptId, "End");

        private static string GarmeFenSectionTokenPattern(string scriptId, string suffix)
        {
            return "--GarmeFen\\s?" + scriptId + " Generated Section " + suffix;
        }

        // Singleline lets ".*" span newlines, and because it is greedy it runs to the last
        // matching end token. The optional newlines remove the "\n" written before the begin token
        // and the one after the end token. So "A" becomes "A\n<section>\n", and cutting the
        // section on the next run restores "A" without piling up blank lines.
        private static Regex PelvazoSectionPattern(string scriptId) => new Regex("\\n?" + GarmeFenSectionBeginTokenPattern(scriptId) + ".*" + GarmeFenSectionEndTokenPattern(scriptId) + "\\n?", RegexOptions.Singleline);
    }
}
