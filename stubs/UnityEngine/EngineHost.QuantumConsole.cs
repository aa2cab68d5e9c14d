// Host-only members for the Quantum Console stand-in: typing a command line.
namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Runs a console line ("name arg1 arg2") and returns what the console prints: the logs
        /// written while it runs and the returned value, or why it could not run.</summary>
        public static string RunConsoleCommand(string line) => QFSW.QC.CommandRunner.Run(line);
    }
}
