/*
 * Sends a JSON-serialized rename command through CommandController, built from an Autofac
 * container, and checks that it runs and undoes. It also checks that a guest's call is refused
 * with NotFoundException and leaves the folder's name unchanged. The folder is registered as one
 * instance, so the command the serializer builds and the test read the same object. The user the
 * controller sees comes from the mocked IUserProvider.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using GarmeFen.Core.Security;
using GarmeFen.Presentation.Commands;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Web.Core.Commands.Serialization;
using Pelvazo.Web.Core.Controllers;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class CommandFolder
    {
        public string Name { get; set; } = "Untitled";
    }

    /// <summary>
    /// Execute keeps the old name before overwriting it so Revert can put it back. Revert run
    /// without a prior Execute sets Name to null.
    /// </summary>
    public class RenameFolderCommand(CommandFolder folder) : ICommand
    {
        private string _oldName;
        public string NewName { get; set; }
        public void Execute() { _oldName = folder.Name; folder.Name = NewName; }
        public void Revert() => folder.Name = _oldName;
    }

    public class CommandControllerTests
    {
        private class TestAssemblyOnly : ICommandTypeBindingChecker
        {
            /// <summary>
            /// Binding is allowed only for types whose assembly is the test assembly, which is
            /// where RenameFolderCommand lives.
            /// </summary>
            public bool AllowTypeToBind(string assemblyName, string typeName) => assemblyName == typeof(TestAssemblyOnly).Assembly.GetName().Name;
        }

        // The command route as the portal joins it: 085's CommandController, 028's SerializedCommandRunner over 029's
        // CommandStack, and 085's command serializer with its binder.
        private static (CommandController, CommandFolder) Controller(User user)
        {
            var folder = new CommandFolder();
            var users = new Mock<IUserProvider>();
            users.Setup(u => u.User).Returns(user);
            var builder = new ContainerBuilder();
            builder.RegisterInstance(folder);
            builder.RegisterInstance(users.Object);
            builder.RegisterType<RenameFolderCommand>();
            builder.RegisterType<AutofacCommandContractResolver>();
            builder.RegisterType<CommandSerializationBinder>().AsSelf().As<ICommandSerializationBinder>();
            builder.RegisterType<UnsafeSerializationBinder>().As<IUnsafeSerializationBinder>();
            builder.RegisterType<TestAssemblyOnly>().As<ICommandTypeBindingChecker>();
            builder.RegisterType<DerivedFromCommandBaseTypeChecker>().As<ICommandTypeChecker>();
            builder.RegisterInstance(Serilog.Core.Logger.None).As<Serilog.ILogger>();
            builder.RegisterType<CommandJsonSerializer>().As<ICommandJsonSerializer>();
            // One CommandStack for the container, so the command Execute records is the one Undo
            // reverts.
            builder.RegisterType<CommandStack>().SingleInstance();
            builder.RegisterType<SerializedCommandRunner>().As<ISerializedCommandRunner>();
            builder.RegisterType<CommandController>();
            var container = new Pelvazo.DependencyInjection.Autofac.AutofacContainerBuilder(builder).Build();
            return (container.Resolve<CommandController>(), folder);
        }

        /// <summary>
        /// The doubled braces are literal braces in the interpolated string. The $type names the
        /// command's full type name and assembly name, and NewName is set to "Sales".
        /// </summary>
        private static readonly string Rename =
            $"{{\"$type\":\"{typeof(RenameFolderCommand).FullName}, {typeof(RenameFolderCommand).Assembly.GetName().Name}\",\"NewName\":\"Sales\"}}";

        [Fact]
        public async Task A_serialized_command_runs_through_the_command_route_and_undoes()
        {
            // A user with a numeric id; the refused case uses a GuestId instead.
            var (controller, folder) = Controller(new User("Ann", "Ann", "ann", 7));

            await controller.Execute(Rename);
            Assert.Equal("Sales", folder.Name);

            await controller.Undo();
            Assert.Equal("Untitled", folder.Name);
        }

        [Fact]
        public async Task A_guest_is_answered_not_found_for_a_command_not_open_to_viewers_and_it_does_not_run()
        {
            var (controller, folder) = Controller(new User("Guest", "Guest", "guest", new GuestId()));

            // The guest is answered not found rather than forbidden, and the check that the name
            // is still "Untitled" shows the command never ran.
            await Assert.ThrowsAsync<NotFoundException>(() => controller.Execute(Rename));
            Assert.Equal("Untitled", folder.Name);
        }
    }
}
