/*
 * Builds the command JSON serializer from an Autofac container and checks that a $type naming
 * something other than a command is refused during deserialization. The binding checker lets only
 * types from this test assembly bind, and the type checker is the one that requires a type derived
 * from the command base. Folder, which lives in the test assembly but is not a command, and
 * System.IO.FileInfo, which lives elsewhere, are each expected to be refused with their own
 * message.
 */
using System;
using Autofac;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Web.Core.Commands.Serialization;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    /// <summary>
    /// A plain class in the test assembly: it may bind but is not a command.
    /// </summary>
    public class Folder
    {
        public string Name { get; set; } = "Untitled";
    }

    public class CommandPipelineTests
    {
        private class TestAssemblyOnly : ICommandTypeBindingChecker
        {
            /// <summary>
            /// Allows binding only for types from this test assembly, compared by simple assembly
            /// name.
            /// </summary>
            public bool AllowTypeToBind(string assemblyName, string typeName) => assemblyName == typeof(TestAssemblyOnly).Assembly.GetName().Name;
        }

        private static ICommandJsonSerializer Serializer()
        {
            var builder = new global::Autofac.ContainerBuilder();
            builder.RegisterType<AutofacCommandContractResolver>();
            builder.RegisterType<CommandSerializationBinder>();
            builder.RegisterType<UnsafeSerializationBinder>().As<IUnsafeSerializationBinder>();
            builder.RegisterType<TestAssemblyOnly>().As<ICommandTypeBindingChecker>();
            builder.RegisterType<DerivedFromCommandBaseTypeChecker>().As<ICommandTypeChecker>();
            builder.RegisterInstance(Serilog.Core.Logger.None).As<Serilog.ILogger>();
            builder.RegisterType<CommandJsonSerializer>().As<ICommandJsonSerializer>();
            // The portal's container wrapper, which gives the contract resolver its IComponentContext.
            var container = new Pelvazo.DependencyInjection.Autofac.AutofacContainerBuilder(builder).Build();
            return container.Resolve<ICommandJsonSerializer>();
        }

        /// <summary>
        /// Builds a JSON object whose $type is "FullName, AssemblyName", followed by extra members
        /// passed with their leading comma; Folder with ",\"Name\":\"x\"" gives
        /// {"$type":"Pelvazo.Web.Core.Tests.Folder, AssemblyName","Name":"x"}.
        /// </summary>
        private static string Json(Type type, string values) =>
            $"{{\"$type\":\"{type.FullName}, {type.Assembly.GetName().Name}\"{values}}}";

        [Fact]
        public void A_type_that_is_no_command_is_refused_before_it_is_created()
        {
            var serializer = Serializer();

            var refused = Assert.ThrowsAny<Exception>(() => serializer.Deserialize<ICommandBase>(Json(typeof(Folder), ",\"Name\":\"x\"")));
            // The ArgumentException may come directly or as the inner exception, so both places
            // are checked.
            var reason = refused as ArgumentException ?? refused.InnerException as ArgumentException;
            Assert.Equal($"Cannot deserialize type {typeof(Folder).FullName}, {typeof(Folder).Assembly.GetName().Name}", reason?.Message);

            // FileInfo lies outside the test assembly, and the expected message says its type
            // cannot be found.
            refused = Assert.ThrowsAny<Exception>(() => serializer.Deserialize<ICommandBase>(Json(typeof(System.IO.FileInfo), "")));
            Assert.StartsWith("Cannot find type for System.IO.FileInfo", (refused as ArgumentException ?? refused.InnerException)?.Message);
        }
    }
}
