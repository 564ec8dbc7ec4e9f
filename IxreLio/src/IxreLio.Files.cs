/*
 * Creates the update chain on first use and reuses it afterwards, then refreshes its status for
 * every aircraft in SimAircrafts.
 */
using Commands;
using IxreLio.DORMELIASettings;
using IxreLio.DORMELIAUpdateChain;

namespace IxreLio
{
    partial class IxreLio
    {
        void BuildUpdateChain()
        {
            Settings.Log("Building update chain\n");
            if (UpdateChain == null)
                UpdateChain = new UpdateChain(Settings);
            foreach (Aircraft ac in SimAircrafts)
                UpdateChain.UpdateStatus(ac);
        }
    }
}
