// Stand-in for Gate.exe, the bridge between the launcher and the simulator, which is not
// rebuilt. It lives as long as the simulator runs (a process named FlightSimulator, such as the
// simulator stand-in in stubs/Simulator), so its end tells the launcher that the simulator closed.
using System.Diagnostics;
using System.Threading;

static class Program
{
    static void Main()
    {
        while (Process.GetProcessesByName("FlightSimulator").Length > 0)
            Thread.Sleep(1000);
    }
}
