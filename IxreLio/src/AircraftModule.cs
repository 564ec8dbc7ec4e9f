using System.Diagnostics;

namespace IxreLio
{
    /// <summary>
    /// Connects the launcher to the simulator through the bridge program, Gate.exe in the
    /// launcher's folder. The bridge lives as long as the simulator runs, so its end means the
    /// simulator has closed.
    /// </summary>
    public class AircraftModule
    {
        IxreLio Launcher { get; set; }
        Process m_gate = null;
        readonly SynchronizationContext m_ui;

        public AircraftModule(IxreLio launcher)
        {
            Launcher = launcher;
            // Created on the UI thread, so the simulator's end is reported there.
            m_ui = SynchronizationContext.Current;
        }

        /// <summary>
        /// Starts the bridge unless it is running. Failures are only logged.
        /// </summary>
        public void ConnectToSim()
        {
            try
            {
                if (m_gate != null && !m_gate.HasExited)
                    return;
                Process gate = new Process();
                gate.StartInfo = new ProcessStartInfo(Launcher.Settings.Gate)
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WorkingDirectory = Launcher.Settings.RootDirectory
                };
                gate.EnableRaisingEvents = true;
                gate.Exited += Gate_Exited;
                m_gate = gate;
                gate.Start();
                Launcher.Settings.Log("Gate started");
            }
            catch (Exception ex)
            {
                m_gate = null;
                Launcher.Settings.Log("Gate start failed: " + ex.Message);
            }
        }

        private void Gate_Exited(object sender, EventArgs e)
        {
            // A bridge stopped by StopGate is no longer the current one and reports nothing.
            if (sender != m_gate)
                return;
            Launcher.Settings.Log("Simulator closed");
            if (m_ui != null)
                m_ui.Post(_ => Launcher.OnSimClosed(), null);
        }

        /// <summary>
        /// With simClosed the bridge has already ended together with the simulator; otherwise it
        /// is stopped here.
        /// </summary>
        public void StopGate(bool simClosed)
        {
            Process gate = m_gate;
            m_gate = null;
            if (gate == null)
                return;
            try
            {
                if (!simClosed && !gate.HasExited)
                    gate.Kill();
            }
            catch (Exception ex)
            {
                Launcher.Settings.Log("Gate stop failed: " + ex.Message);
            }
            gate.Dispose();
        }

        public void Close()
        {
            StopGate(false);
        }
    }
}
