/*
 * Routes per-aircraft update and status calls to one SimUpdate per simulator type, created the
 * first time an aircraft of that type is added. Every method except Add and UpdateStatus indexes
 * the map directly, so an aircraft's type must have gone through one of those two first, or a
 * KeyNotFoundException is raised.
 */
using Commands;

namespace IxreLio.DORMELIAUpdateChain
{
    public class UpdateChain
    {
        /// <summary>
        /// Holds one SimUpdate per sim type; entries are only added here, never removed.
        /// </summary>
        private Dictionary<SimType, SimUpdate> m_sims = new Dictionary<SimType, SimUpdate>();

        private Settings Settings { get; set; }
        
        public UpdateChain(Settings settings)
        {
            Settings = settings;
        }
        public void Add(Aircraft a)
        {
            if (!m_sims.ContainsKey(a.Type))
            {
                m_sims.Add(a.Type, new SimUpdate(a.Type, Settings));
            }
            m_sims[a.Type].Add(a);
        }

        public void UpdateStatus(Aircraft a)
        {
            Settings.Log("===Sim: " + a.TypeName);
            // A sim seen for the first time is set up through Add, which also registers the
            // aircraft; only sims already known get a status refresh.
            if(!m_sims.ContainsKey(a.Type))
            {
                Add(a);
            }
            else
            {
                m_sims[a.Type].UpdateStatus(a);
            }
            Settings.Log("===\n");
        }

        public void UpdateDeletedAircraftStatus(Aircraft a)
        {
            m_sims[a.Type].UpdateDeletedAircraftStatus(a);
        }

        public void UpdateDeletedCoreStatus(Aircraft a)
        {
            m_sims[a.Type].UpdateDeletedCoreStatus(a);
        }

        public void UpdateDeletedEfbStatus(SimType type)
        {
            m_sims[type].UpdateDeletedEfbStatus();
        }

        public void GetAircraftStatus(Aircraft a, out PackageStatus aircraftStatus, out PackageStatus gsxStatus)
        {
            m_sims[a.Type].GetAircraftStatus(a, out aircraftStatus, out gsxStatus);
        }

        public PackageStatus GetFamilyStatus(Aircraft a)
        {
            return m_sims[a.Type].GetFamilyStatus(a);
        }

        public string GetAircraftVersion(Aircraft a)
        {
            return m_sims[a.Type].GetAircraftVersion(a);
        }

        public void ApplyMandatoryUpdates(SplashScreen splashScreen, List<PackageLog> logs)
        {
            // Runs each sim's mandatory updates in turn, all of them given the same logs list.
            foreach (KeyValuePair<SimType, SimUpdate> s in m_sims)
            {
                s.Value.ApplyMandatoryUpdates(splashScreen, logs);
            }
        }

        public PackageStatus GetCoreStatus(Aircraft a)
        {
            return m_sims[a.Type].GetCoreStatus(a);
        }
        public PackageStatus GetEfbStatus(Aircraft a)
        {
            return m_sims[a.Type].GetEfbStatus();
        }
        public PackageStatus GetNavDataStatus(Aircraft a)
        {
            return m_sims[a.Type].GetNavDataStatus();
        }
    }
}
