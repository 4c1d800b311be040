/*
 * Entry point: creates a Command, passes it the command-line arguments, and returns the result of
 * Run as the process exit code.
 */
namespace GTXproCMD
{
    internal class Program
    {
        static int Main(string[] args)
        {
            Command command = new Command();
            return command.Run(args);
        }
    }
}
