using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxTreeList;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards;
using GarmeFen.Resources.Scorecards;
using Pelvazo.Collections.Trees;
using Pelvazo.Reflection.Assemblies;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Models;
using Xunit;

/// <summary>
/// Compiles every .cshtml, .ascx, .aspx and .master under 028_GarmeFenPortal/web as ASP.NET does at run time: the
/// start's own layout (start.sh --layout-only) in a temporary folder, hosted by ASP.NET in its own domain, each file
/// through BuildManager against the bin assemblies.
/// </summary>
public class MarkupCompileTests(MarkupSite site) : IClassFixture<MarkupSite>
{

    [Fact]
    public void EveryMarkupFileCompiles()
    {
        var web = Path.Combine(MarkupSite.RepositoryRoot, "028_GarmeFenPortal", "web");
        var paths = Directory.EnumerateFiles(web, "*", SearchOption.AllDirectories)
                             .Where(f => new[] { ".cshtml", ".ascx", ".aspx", ".master" }.Contains(Path.GetExtension(f).ToLowerInvariant()))
                             .Select(f => "~" + f.Substring(web.Length).Replace('\\', '/'))
                             .ToArray();

        var failures = site.Host.Compile(paths);

        Assert.True(failures.Length == 0, $"Of {paths.Length} files:\n" + string.Join("\n", failures));
    }

    [Fact]
    public void SignInViewRendersItsFormPostingToAuthenticate()
    {
        var html = site.Host.RenderSignIn();

        Assert.Contains("<form action=\"/User/Authenticate\" method=\"post\">", html);
        Assert.All(new[] { "Username", "Password", "IsPersistent" }, field => Assert.Contains($"name=\"{field}\"", html));
    }

    [Fact]
    public void ScorecardViewerRowsAreFilledByTheirCellTemplatesHandlers()
    {
        var rows = site.Host.ScorecardViewerRows();

        // North is collapsed, so its child Harbour has no row; each row's status and trend cells hold one icon.
        Assert.Equal(new[] { "North|1|1", "South|1|1" }, rows);
    }
}

/// <summary>The start's layout in a temporary folder, hosted by ASP.NET for the tests of this class.</summary>
public class MarkupSite : IDisposable
{
    private readonly string _site = Path.Combine(Path.GetTempPath(), "markup-compile-" + Guid.NewGuid().ToString("N"));

    public MarkupSite()
    {
        var start = new ProcessStartInfo("bash", $"\"{Path.Combine(RepositoryRoot, "028_GarmeFenPortal", "start.sh")}\" --no-build --layout-only")
                    {
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true
                    };
        start.EnvironmentVariables["SITE"] = _site;
        start.EnvironmentVariables["CONFIGURATION"] = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name;
        using (var layout = Process.Start(start))
        {
            var output = layout.StandardOutput.ReadToEnd() + layout.StandardError.ReadToEnd();
            layout.WaitForExit();
            Assert.True(layout.ExitCode == 0, output);
        }
        // The hosted domain loads this type from the site's bin.
        File.Copy(typeof(MarkupHost).Assembly.Location, Path.Combine(_site, "bin", Path.GetFileName(typeof(MarkupHost).Assembly.Location)), true);
        Host = (MarkupHost)ApplicationHost.CreateApplicationHost(typeof(MarkupHost), "/", _site);
    }

    public MarkupHost Host { get; }

    public static string RepositoryRoot
    {
        get
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "GarmeFen.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }

    public void Dispose() => Directory.Delete(_site, true);
}

/// <summary>Runs in the ASP.NET application domain over the laid-out site.</summary>
public class MarkupHost : MarshalByRefObject
{
    public MarkupHost()
    {
        // What the first request does before it compiles anything: the bin assemblies' PreApplicationStartMethods
        // (Web Pages registers its Razor build provider for .cshtml there).
        typeof(BuildManager).GetMethod("CallPreStartMethods", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        RouteTable.Routes.MapRoute("Default", "{controller}/{action}");
    }

    /// <summary>The page parsers read the current request and application, as in the request that compiles at run time.</summary>
    private static void InRequest()
        => HttpContext.Current = new HttpContext(new SimpleWorkerRequest("User/Login", "", TextWriter.Null)) { ApplicationInstance = new HttpApplication() };

    public string RenderSignIn()
    {
        InRequest();
        return new RazorViewRenderer().Render(new LoginViewModel { AuthSupportsForm = true, ReturnUrl = "/" }, "~/Views/User/Login.cshtml");
    }

    /// <summary>
    /// The scorecard viewer's tree as its markup declares it, built by ScorecardHelper.BuildTree and given its rows (the page's
    /// pre-render creates them): each row's title, status and trend cell contents.
    /// </summary>
    public string[] ScorecardViewerRows()
    {
        InRequest();
        var page = new Page();
        var viewer = page.LoadControl("~/Controls/UserControls/ResourceControls/Scorecards/ScorecardInteractive.ascx");
        page.Controls.Add(viewer);
        var tree = (ASPxTreeList)viewer.FindControl("ScorecardTree");
        ResourceTypeInfoManager.Instance = new ResourceTypeInfoManager(new ResourceTypeProvider(new ResourceAssemblies()));
        var scorecard = new CompositeKpi("Sales");
        var north = scorecard.ItemTree.Root.AddChild(new NTreeNode<ScorecardItemNodeInfo>(new ScorecardItemNodeInfo(ScorecardNodeType.Group)));
        north.SetCaption("North");
        north.NodeValue.Appearance.Expanded = false;
        north.AddChild(new NTreeNode<ScorecardItemNodeInfo>(new ScorecardItemNodeInfo(ScorecardNodeType.Group))).SetCaption("Harbour");
        scorecard.ItemTree.Root.AddChild(new NTreeNode<ScorecardItemNodeInfo>(new ScorecardItemNodeInfo(ScorecardNodeType.Group))).SetCaption("South");

        ScorecardHelper.BuildTree(tree, scorecard);
        tree.FindControl("none"); // ensures the child controls, as pre-render does

        return tree.Controls.OfType<TableRow>()
                   .Select(row => ((Label)Find(row, "RowTitleText")).Text + "|" + Find(row, "StatusPlaceholder").Controls.Count + "|" + Find(row, "TrendPlaceholder").Controls.Count)
                   .ToArray();
    }

    private sealed class ResourceAssemblies : IPelvazoAssemblyProvider
    {
        public IEnumerable<Assembly> Assemblies => new[] { typeof(Resource).Assembly, typeof(CompositeKpi).Assembly };
    }

    private static Control Find(Control control, string id)
        => control.ID == id ? control : control.Controls.Cast<Control>().Select(child => Find(child, id)).FirstOrDefault(found => found != null);

    public string[] Compile(string[] virtualPaths)
    {
        InRequest();
        return virtualPaths.SelectMany(path =>
                               {
                                   try
                                   {
                                       return HiddenBaseFields(BuildManager.GetCompiledType(path)).Select(failure => path + ": " + failure);
                                   }
                                   catch (Exception ex)
                                   {
                                       return new[] { path + ": " + Describe(ex.GetBaseException()) };
                                   }
                               })
                           .ToArray();
    }

    /// <summary>
    /// Mono's page compiler declares a control whose type the code-behind's field of that ID can't take as a new field
    /// hiding it (ASP.NET refuses the file); such a field stays null at run time.
    /// </summary>
    private static IEnumerable<string> HiddenBaseFields(Type type)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
        foreach (var field in type.GetFields(flags | BindingFlags.DeclaredOnly))
        {
            var baseType = type.BaseType.GetField(field.Name, flags) is { IsPrivate: false } baseField ? baseField.FieldType : type.BaseType.GetProperty(field.Name, flags)?.PropertyType;
            if (baseType != null)
                yield return $"control '{field.Name}' is a {field.FieldType}, which the base class's {baseType} '{field.Name}' can't take";
        }
    }

    private static string Describe(Exception ex)
        => ex.GetType().GetProperty("Results")?.GetValue(ex) is CompilerResults { Errors.HasErrors: true } results
               ? string.Join("; ", results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => $"({e.Line}) {e.ErrorNumber} {e.ErrorText}"))
               : ex.GetType().Name + ": " + ex.Message;

    public override object InitializeLifetimeService() => null;
}
