// Stand-in for Gate.exe, the bridge between the launcher and the simulator, which is not
// rebuilt. It lives as long as the simulator runs (a process named FlightSimulator, such as the
// simulator stand-in in stubs/Simulator), so its end tells the launcher that the simulator closed.
using System.IO;
using System.Linq;
using System.Threading;

static class Program
{
    static bool SimulatorRuns()
    {
        return Directory.GetDirectories("/proc").Any(d =>
        {
            try { return File.ReadAllText(d + "/comm").Trim() == "FlightSimulator"; }
            catch (IOException) { return false; }
            catch (System.UnauthorizedAccessException) { return false; }
        });
    }

    static void Main()
    {
        while (SimulatorRuns())
            Thread.Sleep(1000);
    }
}
