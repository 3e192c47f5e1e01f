using System;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac;
using Newtonsoft.Json;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Web.Core.Commands.Serialization;
using Pelvazo.Web.Core.Mvc;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class Folder
    {
        public string Name { get; set; } = "Untitled";
    }

    // A command as the client sends it: its own values come from the JSON, its model from the container.
    public class RenameCommand(Folder folder) : ICommand
    {
        private string _oldName;
        public string NewName { get; set; }
        public void Execute() { _oldName = folder.Name; folder.Name = NewName; }
        public void Revert() => folder.Name = _oldName;
    }

    public class CommandPipelineTests
    {
        private class TestAssemblyOnly : ICommandTypeBindingChecker
        {
            public bool AllowTypeToBind(string assemblyName, string typeName) => assemblyName == typeof(TestAssemblyOnly).Assembly.GetName().Name;
        }

        private static (ICommandJsonSerializer, Folder) Pipeline()
        {
            var folder = new Folder();
            var builder = new global::Autofac.ContainerBuilder();
            builder.RegisterInstance(folder);
            builder.RegisterType<RenameCommand>();
            builder.RegisterType<AutofacCommandContractResolver>();
            builder.RegisterType<CommandSerializationBinder>();
            builder.RegisterType<UnsafeSerializationBinder>().As<IUnsafeSerializationBinder>();
            builder.RegisterType<TestAssemblyOnly>().As<ICommandTypeBindingChecker>();
            builder.RegisterType<DerivedFromCommandBaseTypeChecker>().As<ICommandTypeChecker>();
            builder.RegisterInstance(Serilog.Core.Logger.None).As<Serilog.ILogger>();
            builder.RegisterType<CommandJsonSerializer>().As<ICommandJsonSerializer>();
            // The portal's container wrapper, which gives the contract resolver its IComponentContext.
            var container = new Pelvazo.DependencyInjection.Autofac.AutofacContainerBuilder(builder).Build();
            return (container.Resolve<ICommandJsonSerializer>(), folder);
        }

        private static string Json(Type type, string values) =>
            $"{{\"$type\":\"{type.FullName}, {type.Assembly.GetName().Name}\"{values}}}";

        [Fact]
        public void A_client_command_runs_on_its_model_and_the_result_goes_back_as_client_json()
        {
            var (serializer, folder) = Pipeline();

            var command = (ICommand)serializer.Deserialize<ICommandBase>(Json(typeof(RenameCommand), ",\"NewName\":\"Sales\""));
            command.Execute();

            var http = new FakeHttpContext("Command/Execute");
            JsonNetResult.CreateForClient(folder).ExecuteResult(new ControllerContext(http, new RouteData(), new EmptyController()));
            Assert.Equal("application/json", http.ContentType);
            Assert.Equal("Sales", JsonConvert.DeserializeAnonymousType(http.Body, new { Name = "" }).Name);

            command.Revert();
            Assert.Equal("Untitled", folder.Name);
        }

        [Fact]
        public void A_type_that_is_no_command_is_refused_before_it_is_created()
        {
            var (serializer, _) = Pipeline();

            var refused = Assert.ThrowsAny<Exception>(() => serializer.Deserialize<ICommandBase>(Json(typeof(Folder), ",\"Name\":\"x\"")));
            var reason = refused as ArgumentException ?? refused.InnerException as ArgumentException;
            Assert.Equal($"Cannot deserialize type {typeof(Folder).FullName}, {typeof(Folder).Assembly.GetName().Name}", reason?.Message);

            refused = Assert.ThrowsAny<Exception>(() => serializer.Deserialize<ICommandBase>(Json(typeof(System.IO.FileInfo), "")));
            Assert.StartsWith("Cannot find type for System.IO.FileInfo", (refused as ArgumentException ?? refused.InnerException)?.Message);
        }

        private class EmptyController : Controller
        {
        }
    }
}
