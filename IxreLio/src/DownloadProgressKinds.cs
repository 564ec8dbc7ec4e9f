/*
 * Four kinds of download progress each override Install to do one job: bring an aircraft's
 * packages up to date, install a livery and its announcement pack, download the launcher, or
 * refresh the cached data for an aircraft's liveries. Each passes itself to the Launcher.UMC calls
 * it makes and calls Reset with a label before each separate step. The installers check each
 * package's status and install only those not reported as Actual.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Commands;

namespace IxreLio
{
	public class AircraftDownloadProgress : DownloadProgress
	{
		Aircraft AC { get; set; }
		DORMELIAUpdateChain.UpdateChain Chain { get; set; }

		public AircraftDownloadProgress(IxreLio launcher, string folder, Aircraft ac, DORMELIAUpdateChain.UpdateChain chain ) :
			base( launcher, folder, Properties.Resources.Aircraft, true, true, true)
		{
			AC = ac;
			Chain = chain;
		}

		protected override void Install()
		{
			Launcher.Settings.Log($"\n====Installing or updating some parts of aircraft {AC.Name}");

			// Each part's status is checked on its own, so only out-of-date parts are installed,
			// in the order EFB, core, NavData, GSX, then aircraft.
			if (Chain.GetEfbStatus(AC) != DORMELIAUpdateChain.PackageStatus.Actual)
			{
				Reset("EFB");
				Launcher.Settings.Log("Installing EFB");
				Launcher.UMC.InstallEfb(AC.Type, this);
			}

			if(Chain.GetCoreStatus(AC) != DORMELIAUpdateChain.PackageStatus.Actual)
			{
				Reset("core");
				Launcher.Settings.Log("Installing CORE");
				Launcher.UMC.InstallCore(AC.Type, AC.FamilyName, this);
			}

			if (Chain.GetNavDataStatus(AC) != DORMELIAUpdateChain.PackageStatus.Actual)
			{
				Reset("NavData");
				Launcher.Settings.Log("Installing NavData");
				Launcher.UMC.InstallNavData(AC.Type, this);
			}

			// One call yields two statuses through out parameters; the GSX status is acted on
			// before the aircraft status, so GSX is installed ahead of the aircraft itself.
			Chain.GetAircraftStatus(AC, out DORMELIAUpdateChain.PackageStatus ac, out DORMELIAUpdateChain.PackageStatus gsx);
			if (gsx != DORMELIAUpdateChain.PackageStatus.Actual)
			{
				Reset("GSX");
				Launcher.Settings.Log("Installing GSX");
				Launcher.UMC.InstallAircraftGsx(AC, this);
			}

			// Only the aircraft step logs its failure before it propagates out of Install, as a
			// failure in the EFB, core, NavData or GSX step does; the dialog shows it.
			if(ac != DORMELIAUpdateChain.PackageStatus.Actual)
			{
				try
				{
					Reset("aircraft");
					Launcher.Settings.Log("Installing aircraft");
					Launcher.UMC.InstallAircraft(Folder, AC, this);
				}
				catch (IUpdater.DownloadCancelledByUserException)
				{
					Launcher.Settings.Log("Installation cancelled by user");
					throw;
				}
				catch (Exception ex)
				{
					Launcher.Settings.Log($"Installation failed with: {ex.Message}");
					throw;
				}
			}

			Launcher.Settings.Log("===Completed");
		}
	}

	public class LiveryDownloadProgress : DownloadProgress
	{
		DORMELIAUpdateChain.LiveryCacheItem LI { get; set; }
		SimType Type { get; set; }

		public LiveryDownloadProgress(IxreLio launcher, string folder, DORMELIAUpdateChain.LiveryCacheItem li, SimType type)
			: base(launcher, folder, "", true, true, true)
		{
			LI = li;
			Type = type;
		}

		protected override void Install()
		{
			// Starting from NeedInstall means that if the status lookup throws, the exception is
			// swallowed and the livery is installed anyway.
			DORMELIAUpdateChain.PackageStatus s = DORMELIAUpdateChain.PackageStatus.NeedInstall;

			try
			{
				s = Launcher.GetLiveryStatus(LI, Type);
			}
			catch (Exception)
			{
			}

			if (s != DORMELIAUpdateChain.PackageStatus.Actual)
			{
				Reset(Properties.Resources.Livery);
				Launcher.UMC.InstallLivery(Folder, Type, LI, this);
			}

			// The sound check does not depend on the livery status, so an up-to-date livery can
			// still get its announcement pack installed.
			if(Launcher.Settings.NeedSoundsUpdate(LI.AirlineID, Type))
			{
				Reset(Properties.Resources.AnnouncementPack);
				Launcher.UMC.InstallSounds(Type, LI.AirlineID, this);
			}
		}
	}

	public class LauncherDownloadProgress : DownloadProgress
	{
		public string  Package { get; private set; }

		public LauncherDownloadProgress(IxreLio launcher) :
				base(launcher, "", Properties.Resources.Launcher, false, true, false)
		{
			Package = "";
			Visible = false;
		}

		protected override void Install()
		{
			// Package stays "" unless DownloadLauncher returns; if it throws, the exception leaves
			// Install and Package keeps its empty value.
			Package = Launcher.UMC.DownloadLauncher(this);
		}
	}

	public class CollectLiveriesProgress : DownloadProgress
	{
		public delegate void _OnLiveryLoaded(DORMELIAUpdateChain.LiveryCacheItem livery);
		public delegate void _OnLoadingCompleted();

		/// <summary>
		/// Empty default handlers let both events be raised even when nothing has subscribed.
		/// </summary>
		public event _OnLiveryLoaded OnLiveryLoaded = delegate { };
		public event _OnLoadingCompleted OnLoadingCompleted = delegate { };

		private int AircraftID { get; set; } = -1;

		public CollectLiveriesProgress(IxreLio launcher, int aircraftID) : base(launcher, "", "",  false, false, false)
		{
			AircraftID = aircraftID;
			BackColor = System.Drawing.Color.Black;
		}

		protected override void Install()
		{
			SetStatus("Collecting liveries");
			List<DORMELIAUpdateChain.LiveryCacheItem> liveries = Launcher.Settings.AirlinesCache.GetLiveries(AircraftID, false);
			// The total is the number of liveries, so progress is counted in liveries, with one
			// unit added for each livery that loads.
			_SetTotalSize(liveries.Count);

			foreach(DORMELIAUpdateChain.LiveryCacheItem li in liveries)
			{
				// Each livery gets up to ten attempts and every exception is swallowed; after ten
				// failures it is skipped without adding progress or raising OnLiveryLoaded, so the
				// total may not be reached.
				for(int i = 1; i <= 10; i++)
				{
					try
					{
						string status = $"Collecting {li.Name}";
						if (i > 1)
						{
							status += $", attempt {i}";
						};
						SetStatus(status);
						Livery livery = Launcher.UMC.GetLivery( AircraftID, li.ID, SimType.None);
						li.Update(livery.Avatar, livery.Version);
						_AddReceivedSize(1);
						OnLiveryLoaded(li);
						break;
					}
					catch (Exception)
					{
					}
				}
			}

			// The cache is saved and completion is signalled after the loop, whether or not every
			// livery loaded.
			Launcher.Settings.AirlinesCache.Save(Launcher.Settings, true);
			OnLoadingCompleted();
		}
	}
};
