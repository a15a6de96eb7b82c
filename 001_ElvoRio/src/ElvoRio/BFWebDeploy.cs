/*
 * Reports whether a deploy is in progress by testing for a machine-wide named mutex, and holds the
 * server names and command-line switch name tied to it.
 */
using System.Threading;

namespace ElvoRio
{
    public static class BFWebDeploy
    {
        // ################################################

        public const string Mutex_WebDeployRunning = @"Global\WebDeployRunning";

        public const string CommandLine_IgnoreWebDeployRunning = "IgnoreWebDeployRunning";

        // ################################################

        public const string PrimaryWebServerMachineNameLIVE = "BFWEB03";

        public const string PrimaryWebServerMachineNameDEV = "BFWEBDEV01";

        public const string PrimaryJobServerLIVE = "BFWEBJOBS01";

        public const string PrimaryMailServerMachineName = "---";

        // ################################################

        public static bool IgnoreWebDeployRunning;

        public static bool IsWebDeployRunning()
        {
            if (IgnoreWebDeployRunning)
                return false;
            // The Global\ prefix makes the name visible across Windows sessions; isNew being false
            // means another handle to it already exists. This check holds its own handle only
            // inside this using block.
            using (new Mutex(true, Mutex_WebDeployRunning, out var isNew))
                return !isNew;
        }
    }
}
