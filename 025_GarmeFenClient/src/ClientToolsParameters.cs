using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Pelvazo.Text;

namespace GarmeFen.Client
{
    /// <summary>
    /// A command of the client: the first command-line word names it (its class name, e.g.
    /// "SecurityManagementTool"), and each "-Name value" pair after it sets the property of that name
    /// marked [CommandLineArg]. Server is the portal's address, e.g. http://localhost/GarmeFen.
    /// </summary>
    public abstract class ClientToolsParameters
    {
        [CommandLineArg(ExampleValue = "http://localhost/GarmeFen")]
        public string Server { get; set; }

        public abstract string CommandLineDescription { get; }

        public abstract void Execute();

        /// <summary>The commands: every concrete ClientToolsParameters of this assembly.</summary>
        public static Type[] Commands => typeof(ClientToolsParameters).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(ClientToolsParameters)) && !t.IsAbstract).OrderBy(t => t.Name).ToArray();

        /// <summary>
        /// The command the arguments name, with its arguments set; null when no command is named.
        /// An unknown command or argument, or a name without a value, throws ArgumentException.
        /// </summary>
        public static ClientToolsParameters Parse(string[] args)
        {
            if (args.Length == 0)
                return null;
            var type = Commands.FirstOrDefault(t => t.Name.Equals(args[0], StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException("Unknown command '" + args[0] + "'.");
            var command = (ClientToolsParameters)Activator.CreateInstance(type);
            for (var i = 1; i < args.Length; i += 2)
            {
                var property = ArgumentProperties(type).FirstOrDefault(p => ("-" + p.Name).Equals(args[i], StringComparison.OrdinalIgnoreCase)
                                                                       || ("/" + p.Name).Equals(args[i], StringComparison.OrdinalIgnoreCase))
                    ?? throw new ArgumentException("Unknown argument '" + args[i] + "'.");
                if (i + 1 == args.Length)
                    throw new ArgumentException("Argument '" + args[i] + "' has no value.");
                var converter = TypeDescriptor.GetConverter(property.PropertyType);
                property.SetValue(command, converter.ConvertFromString(null, CultureInfo.InvariantCulture, args[i + 1]));
            }
            return command;
        }

        /// <summary>The usage text: each command with its description and its arguments.</summary>
        public static string Usage()
        {
            var sb = new StringBuilder("Usage: GarmeFen.Client.exe <command> -<argument> <value> ...").AppendLine();
            foreach (var type in Commands)
            {
                var command = (ClientToolsParameters)Activator.CreateInstance(type);
                sb.AppendLine().AppendLine(type.Name).AppendLine(command.CommandLineDescription);
                foreach (var p in ArgumentProperties(type))
                    sb.AppendLine("  -" + p.Name + " " + p.GetCustomAttribute<CommandLineArgAttribute>().ExampleValue);
            }
            return sb.ToString();
        }

        private static PropertyInfo[] ArgumentProperties(Type type) =>
            type.GetProperties().Where(p => p.CanWrite && p.IsDefined(typeof(CommandLineArgAttribute), true)).ToArray();
    }
}
