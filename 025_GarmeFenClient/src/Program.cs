using System;
using Pelvazo.Exceptions;

namespace GarmeFen.Client
{
    /// <summary>
    /// Runs the command the command line names (see ClientToolsParameters) against the portal at
    /// -Server; with no command, prints the usage. Exit code 0 on success, 1 on failure.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            try
            {
                var command = ClientToolsParameters.Parse(args);
                if (command == null)
                {
                    Console.WriteLine(ClientToolsParameters.Usage());
                    return 1;
                }
                command.Execute();
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.GetTextSimple());
                return 1;
            }
        }
    }
}
