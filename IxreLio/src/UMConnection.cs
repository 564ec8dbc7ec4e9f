/*
 * Client for a remote account and content service: most public calls connect, build one command
 * from the user, the device ID from SysInfo and the connection's Socket and JunkGenerator, send
 * it, read the result and disconnect in a finally block. Registration state is kept in
 * CurrentRegStatus and CurrentConfStatus, which QueryUserStatus, RegisterUser, UpdateUser and the
 * confirm methods move forward between calls. Aircraft, livery and family packages are downloaded
 * to a GUID-named zip under RootDirectory, extracted over a cleared target folder, then removed.
 * Socket errors surface as a plain Exception carrying Resources.ConnectionFailed; other exceptions
 * propagate unchanged.
 */
using Commands;
using IxreLio.Properties;
using System.IO;
using System.Net.Sockets;

namespace IxreLio
{
	public class UMConnection : Connection
	{
		/// <summary>
		/// Updated by the query, register, update and confirm methods; a server CorrectPassword
		/// reply is never stored here but turned into NotAvailable with CurrentConfStatus
		/// Submitted.
		/// </summary>
		public RegistrationStatus CurrentRegStatus { get; private set; }
		public ConfirmationStatus CurrentConfStatus { get; private set; }

		public UMConnection(Settings settings)
			: base(settings)
		{
			// Both statuses stay NotAvailable until a server call sets them.
			CurrentRegStatus = RegistrationStatus.NotAvailable;
			CurrentConfStatus = ConfirmationStatus.NotAvailable;
		}

		private void CreateDirectory(string path)
		{
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);			
		}

		/// <summary>
		/// Asks the server for the account state of Settings.User on this device. A CorrectPassword
		/// reply is mapped to NotAvailable plus a Submitted confirmation; any failure sets
		/// ServerUnreachable and NotAvailable before rethrowing, so both properties are consistent
		/// when the caller catches.
		/// </summary>
		public void QueryUserStatus()
		{
			CurrentRegStatus = RegistrationStatus.NotAvailable;
			try
			{
				Settings.Log("QueryUserStatus");
				Connect();
				GetUserStatusCmd cmd = new GetUserStatusCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), Socket, JunkGenerator);
				cmd.Send();
				CurrentRegStatus = cmd.RegistrationStatus();
				if(CurrentRegStatus == RegistrationStatus.CorrectPassword)
				{
					CurrentRegStatus = RegistrationStatus.NotAvailable;
					CurrentConfStatus = ConfirmationStatus.Submitted;
				}
				Settings.Log("Done");
			}
			catch (SocketException)
			{
				CurrentRegStatus = RegistrationStatus.ServerUnreachable;
				CurrentConfStatus = ConfirmationStatus.NotAvailable;
				// Replaces the socket error with a plain Exception using the localized message;
				// the sibling catch below does not see it.
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				CurrentRegStatus = RegistrationStatus.ServerUnreachable;
				CurrentConfStatus = ConfirmationStatus.NotAvailable;
				throw;
			}
			finally
			{
				Disconnect();
			}
			// Reached only on success, since every catch above rethrows.
			Settings.Log("Reg status " + CurrentRegStatus.ToString());
			Settings.Log("Conf status " + CurrentConfStatus.ToString());
		}

		public void GetAircraftsLicenses(List<AircraftLicenses> licenses)
		{
			try
			{
				Settings.Log("GetAircraftLicenses");
				Connect();
				GetAircraftsLicensesCmd cmd = new GetAircraftsLicensesCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), Socket, JunkGenerator);
				cmd.Send();
				cmd.Get(licenses);
				Settings.Log("Done");
			}
			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}

		public void GetAircrafts(List<Aircraft> aircrafts)
		{
			try
			{
				Settings.Log("GetAircrafts");
				Connect();
				GetAircraftsCmd cmd = new GetAircraftsCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), Socket, JunkGenerator);
				cmd.Send();
				// A result other than OK aborts before Get is called on the caller's list.
				if(cmd.AMR() != AircraftManagementResult.OK)
				{
					throw new Exception("Failed to collect aircrafts");
				}
				cmd.Get(aircrafts);
				foreach(var a in aircrafts)
				{
					// When ActualAvatarSize differs from the avatar array length, the entry is
					// only logged (array length as expected, ActualAvatarSize as actual) and stays
					// in the list.
					if(a.ActualAvatarSize != a.Avatar.Length)
					{
						Settings.Log("Aircraft " + a.Name + " has invalid size, expected = " + a.Avatar.Length.ToString() + ", actual = " + a.ActualAvatarSize.ToString());
					}
				}
				Settings.Log("Done");
			}
			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}

		/// <summary>
		/// The three confirm methods differ only in the command they build; Confirm does the
		/// connecting, sending and status update.
		/// </summary>
		public void ConfirmUser(Guid confirmationCode)
		{
			Settings.Log("ConfirmUser");
			Confirm(new ConfirmUserCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), confirmationCode, Socket, JunkGenerator));
			Settings.Log("Done");
		}

		public void ConfirmMail(Guid confirmationCode)
		{
			Settings.Log("ConfirmMail");
			Confirm(new ConfirmMailCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), confirmationCode, Socket, JunkGenerator));
			Settings.Log("Done");
		}

		public void ConfirmHardware(Guid confirmationCode)
		{
			Settings.Log("ConfirmUser2");
			Confirm(new ConfirmHardwareCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), confirmationCode, Socket, JunkGenerator));
			Settings.Log("Done");
		}

		/// <summary>
		/// Records the caller's status and, unless it is already OK, connects and runs the matching
		/// step: NotAvailable registers Settings.User, while UnknownHardware and UnknownMail send
		/// an update using userMail. Any other status connects and disconnects without sending a
		/// command.
		/// </summary>
		public void UpdateUser(RegistrationStatus status, string userMail = "")
		{
			CurrentRegStatus = status;
			if (CurrentRegStatus == RegistrationStatus.OK)
				return;
			try
			{
				Settings.Log("UpdateUser " + ((int)CurrentRegStatus).ToString());
				Connect();
				switch (CurrentRegStatus)
				{
					case RegistrationStatus.NotAvailable:
						RegisterUser();
						break;
					case RegistrationStatus.UnknownHardware:
						UpdateHardware(userMail);
						break;
					case RegistrationStatus.UnknownMail:
						UpdateMail(userMail);
						break;
				}
				Settings.Log("Done");
			}
			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}
		/// <summary>
		/// Maps the reply to a confirmation status before deciding, so CurrentConfStatus is already
		/// set when the exception for any non-OK reply, RequiresConfirmation included, reaches the
		/// caller.
		/// </summary>
		private void Update(UpdateCmd cmd)
		{
			cmd.Send();
			UpdateStatus r = cmd.UpdateStatus();
			switch (r)
			{
				case UpdateStatus.OK:
					CurrentConfStatus = ConfirmationStatus.Submitted;
					break;
				case UpdateStatus.RequiresConfirmation:
					CurrentConfStatus = ConfirmationStatus.HardwareIDConfirmation;
					break;
				default:
					CurrentConfStatus = ConfirmationStatus.Unavailable;
					break;
			}
			if (r != UpdateStatus.OK)
			{
				throw new Exception(Resources.UpdateHardwareFailed);
			}
		}
		private void UpdateHardware(string userMail)
		{
			// Example: UpdateUser(UnknownHardware) with the default "" sends Settings.User; with a
			// non-empty address, that address is sent instead.
			string user = userMail.Length > 0 ? userMail : Settings.User;
			Update(new UpdateHardwareCmd(user, Settings.SysInfo.GetSuitableDeviceID(), Socket, JunkGenerator));
		}

		private void UpdateMail(string userMail)
		{
			Update(new UpdateMailCmd(userMail, Settings.SysInfo.GetSuitableDeviceID(), Socket, JunkGenerator));
		}

		/// <summary>
		/// Public variant that manages its own connection, unlike the private RegisterUser used
		/// inside UpdateUser's already open connection; it registers the given user name instead of
		/// Settings.User.
		/// </summary>
		public void RegisterUser(string user)
		{
			try
			{
				Settings.Log("RegisterUser");
				Connect();
				RegisterUserCmd cmd = new RegisterUserCmd(user, Settings.SysInfo.GetSuitableDeviceID(), Socket, JunkGenerator);
				cmd.Send();
				CurrentRegStatus = cmd.RegistrationStatus();
				// Cleared first so that only a CorrectPassword reply leaves a Submitted
				// confirmation behind.
				CurrentConfStatus = ConfirmationStatus.NotAvailable;
				if(CurrentRegStatus == RegistrationStatus.CorrectPassword)
				{
					CurrentConfStatus = ConfirmationStatus.Submitted;
					CurrentRegStatus = RegistrationStatus.NotAvailable;
				}
				Settings.Log("Done");
			}
			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}

		/// <summary>
		/// Runs on the connection UpdateUser opened. A CorrectPassword reply becomes NotAvailable
		/// with a Submitted confirmation; any other reply is kept as the registration status, with
		/// confirmation NotAvailable.
		/// </summary>
		private void RegisterUser()
		{
			RegisterUserCmd cmd = new RegisterUserCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), Socket, JunkGenerator);
			cmd.Send();
			CurrentRegStatus = cmd.RegistrationStatus();
			if(CurrentRegStatus != RegistrationStatus.CorrectPassword)
			{
				CurrentConfStatus = ConfirmationStatus.NotAvailable;
				return;
			}
			CurrentRegStatus = RegistrationStatus.NotAvailable;
			CurrentConfStatus = ConfirmationStatus.Submitted;
		}

		/// <summary>
		/// Shared by ConfirmUser, ConfirmMail and ConfirmHardware. Only an OK confirmation marks
		/// the registration OK; any other status is stored and then thrown as an error naming it.
		/// </summary>
		private void Confirm(ConfirmCmd cmd)
		{
			try
			{
				Settings.Log("Confirm");
				Connect();
				// The command was built before Connect ran, so it is pointed at the Socket value
				// current after connecting.
				cmd.Socket = Socket;
				cmd.Send();
				CurrentConfStatus = cmd.ConfirmationStatus();
				if(CurrentConfStatus != ConfirmationStatus.OK)
				{
					throw new Exception("Confirmation failed with error " + CurrentConfStatus.ToString());
				}
				CurrentRegStatus = RegistrationStatus.OK;
				Settings.Log("Done");
			}
			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}

		/// <summary>
		/// Returns true only for an Update result; every other result, failures included, yields
		/// false rather than an exception.
		/// </summary>
		public bool IsThereUpdate(Aircraft ac, string installedVersion)
		{
			try
			{
				Settings.Log("IsThereUpdate for aircraft");
				Connect();
				CheckAircraftVersionCmd cmd = new CheckAircraftVersionCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), ac.ID, ac.Type, installedVersion, Socket, JunkGenerator);
				cmd.Send();
				bool r = cmd.AMR() == AircraftManagementResult.Update;
				Settings.Log("Done");
				return r;
			}

			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}

		/// <summary>
		/// Unlike the zip-based installs, the download is written straight to GetGsxFile, with its
		/// folder created first if missing; nothing is extracted or deleted.
		/// </summary>
		public void InstallAircraftGsx(Aircraft ac, IUpdater updater = null)
		{
			try
			{
				Settings.Log("InstallGsx");
				Connect();
				DownloadAircraftGsxCmd cmd = new DownloadAircraftGsxCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), ac.ID, ac.Type, Socket, JunkGenerator);
				cmd.Send();
				if (cmd.AMR() != AircraftManagementResult.OK)
				{
					throw new Exception("Install aircraft failed");
				}
				if (!Directory.Exists(Settings.GsxAircraftFolder(ac)))
				{
					Directory.CreateDirectory(Settings.GsxAircraftFolder(ac));
				}
				cmd.Download(Settings.GetGsxFile(ac), updater);
				Settings.Log("Done");
			}
			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}

		/// <summary>
		/// Downloads the package to a GUID-named zip, wipes folder, extracts into it and returns
		/// folder. The zip is deleted in finally on success and failure alike.
		/// </summary>
		public string InstallAircraft(string folder, Aircraft ac, IUpdater updater = null)
		{
			string file = Settings.RootDirectory + Guid.NewGuid().ToString() + ".zip";
			try
			{
				Settings.Log("InstallAircraft");
				Connect();
				DownloadAircraftCmd cmd = new DownloadAircraftCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), ac.ID, ac.Type, Socket, JunkGenerator);
				cmd.Send();
				if (cmd.AMR() != AircraftManagementResult.OK)
				{
					throw new Exception("Install aircraft failed");
				}
				cmd.Download(file, updater);
				// Delete errors, such as a missing folder, are ignored; if files survive a partial
				// delete, ExtractToDirectory throws when it meets one that already exists.
				try
				{
					Directory.Delete(folder, true);
				}
				catch (Exception) { }
				System.IO.Compression.ZipFile.ExtractToDirectory(file, folder);
				Settings.Log("Done");
				return folder;
			}
			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
				try
				{
					File.Delete(file);
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// The padding spaces let the text slot into "Install" + ... + "failed", e.g. "Install core
		/// failed".
		/// </summary>
		private string GetDescription(CommandHeader cmd)
		{
			switch (cmd.Command)
			{
				case Command.DownloadCore: return " core ";
				case Command.DownloadEfb: return " efb ";
				case Command.DownloadNavData: return " nav data ";
				default: return "no description";
			}
		}
		/// <summary>
		/// Common path for core, nav data and EFB installs. The caller builds the command and this
		/// method sends it once connected; a result other than OK aborts before anything on disk
		/// changes.
		/// </summary>
		private string InstallFamilyData(DownloadFamilyCmd cmd, string family, string folder, IUpdater updater, string[]? subfoldersToExclude = null)
		{
			string file = Settings.RootDirectory + Guid.NewGuid().ToString() + ".zip";
			try
			{
				Connect();
				// As in Confirm, the command is re-pointed at the Socket set up by Connect.
				cmd.Socket = Socket;
				cmd.Send();
				if (cmd.AFR() != AFResult.OK)
				{
					throw new Exception("Install" + GetDescription(cmd) + "failed");
				}
				cmd.Download(file, updater);
				// A missing folder makes the enumeration below throw; the empty outer catch
				// swallows it, and extraction then creates the folder.
				try
				{
					// Without exclusions, the whole target folder is removed, if present, before
					// extraction.
					if (subfoldersToExclude == null)
					{
						if (Directory.Exists(folder))
							Directory.Delete(folder, true);
					}
					else
					{
						// Entries come back prefixed with folder, so each exclusion must be
						// written the same way; the comparison ignores case and trailing
						// backslashes, so "...\Data\" matches the entry "...\Data". With one
						// exclusion, as InstallEfb passes, every other file and subfolder is
						// deleted and the match is kept.
						foreach (var dir in Directory.EnumerateFileSystemEntries(folder))
						{
							foreach (var d in subfoldersToExclude)
							{
								if (string.Compare(dir.TrimEnd('\\'), d.TrimEnd('\\'), StringComparison.InvariantCultureIgnoreCase) != 0)
								{
									try
									{
										var att = File.GetAttributes(dir);
										if (att.HasFlag(FileAttributes.Directory))
											Directory.Delete(dir, true);
										else
											File.Delete(dir);
									}
									catch (Exception) { }
								}
							}
						}
					}
				}
				catch (Exception) { }
				System.IO.Compression.ZipFile.ExtractToDirectory(file, folder);
				return folder;
			}
			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
				try
				{
					File.Delete(file);
				}
				catch (Exception) { }
			}
		}
		public string InstallCore(SimType type, string family, IUpdater? updater = null)
		{
			Settings.Log("InstallCore");
			// Plain concatenation, so any separator between the data folder and family must
			// already be part of DORMELIAData's value.
			string folder = Settings.DORMELIAData(type) + family;
			DownloadCoreCmd cmd = new DownloadCoreCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), type, family, Socket, JunkGenerator);
			var r = InstallFamilyData(cmd, family, folder, updater, null);
			Settings.Log("Done");
			return r;
		}
		public void InstallNavData(SimType type, IUpdater? updater = null)
		{
			Settings.Log("InstallNavData");
			DownloadNavDataCmd cmd = new DownloadNavDataCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), Socket, JunkGenerator);
			// The installed folder returned by InstallFamilyData is discarded here.
			InstallFamilyData(cmd, "", Settings.NavData(type), updater, null);
			Settings.Log("Done");
		}
		public string InstallEfb(SimType type, IUpdater? updater = null)
		{
			Settings.Log("InstallEfb");
			DownloadEfbCmd cmd = new DownloadEfbCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), type, Socket, JunkGenerator);
			// Extracts over DORMELIA_CORE while keeping the DORMELIAData entry, so family data
			// installed by InstallCore survives an EFB reinstall when that path lies directly
			// inside the core folder.
			var r = InstallFamilyData(cmd, "", Settings.DORMELIA_CORE(type), updater, new string[] { Settings.DORMELIAData(type) });
			Settings.Log("Done");
			return r;
		}

		public void GetLiveries(byte aircraftID, SimType type, List<Livery> liveries)
		{
			try
			{
				Settings.Log("GetLiveries");
				Connect();
				GetLiveriesForAircraftCmd cmd = new GetLiveriesForAircraftCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), aircraftID, type, Socket, JunkGenerator);
				cmd.Send();
				// Same shape as GetAircrafts: a result other than OK throws before Get is called.
				if (cmd.AMR() != AircraftManagementResult.OK)
				{
					throw new Exception("Failed to collect aircrafts");
				}
				cmd.Get(liveries);
				Settings.Log("Done");
			}
			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}

		/// <summary>
		/// Livery overload of IsThereUpdate: also true only for an Update result.
		/// </summary>
		public bool IsThereUpdate(Livery li, SimType type, string installedVersion)
		{
			try
			{
				Settings.Log("IsThereUpdate for livery");
				Connect();
				CheckLiveryVersionCmd cmd = new CheckLiveryVersionCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), li.AircraftID, type, li.ID, installedVersion, Socket, JunkGenerator);
				cmd.Send();
				bool r = cmd.AMR() == AircraftManagementResult.Update;
				Settings.Log("Done");
				return r;
			}

			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}

		/// <summary>
		/// Same zip, wipe and extract sequence as InstallAircraft, without returning the folder.
		/// </summary>
		public void InstallLivery(string folder, SimType type, Livery li, IUpdater updater = null)
		{
			string file = Settings.RootDirectory + Guid.NewGuid().ToString() + ".zip";
			try
			{
				Settings.Log("InstallLivery");
				Connect();
				DownloadLiveryCmd cmd = new DownloadLiveryCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), li.AircraftID, type, li.ID, Socket, JunkGenerator);
				cmd.Send();
				if (cmd.AMR() != AircraftManagementResult.OK)
				{
					throw new Exception("Install aircraft failed");
				}
				cmd.Download(file, updater);
				try
				{
					Directory.Delete(folder, true);
				}
				catch (Exception) { }
				System.IO.Compression.ZipFile.ExtractToDirectory(file, folder);
				Settings.Log("Done");
			}
			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
				try
				{
					File.Delete(file);
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Returns the server's launcher check result as is; the caller decides what non-OK values
		/// mean.
		/// </summary>
		public LauncherCheckResult CheckLauncherVersion()
		{
			try
			{
				Settings.Log("GetLauncherVersion");
				Connect();
				CheckLauncherVersionCmd cmd = new CheckLauncherVersionCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), Settings.LauncherVersion, Socket, JunkGenerator);
				cmd.Send();
				LauncherCheckResult r = cmd.LCR();
				Settings.Log("Done");
				return r;
			}
			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}

		/// <summary>
		/// Returns the path of the downloaded zip, which the caller owns: the file is kept on
		/// success and deleted only on failure, in both catch blocks, while the finally block only
		/// disconnects.
		/// </summary>
		public string DownloadLauncher(IUpdater? updater = null)
		{
			string file = Settings.RootDirectory + Guid.NewGuid().ToString() + ".zip";
			try
			{
				Settings.Log("DownloadLauncher");
				Connect();
				DownloadLauncherCmd cmd = new DownloadLauncherCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), Socket, JunkGenerator);
				cmd.Send();
				if (cmd.LCR() != LauncherCheckResult.OK)
				{
					throw new Exception("Download launcher failed");
				}
				cmd.Download(file, updater);
				Settings.Log("Done");
				return file;
			}
			catch (SocketException)
			{
				try
				{
					File.Delete(file);
				}
				catch (Exception) { }
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				try
				{
					File.Delete(file);
				}
				catch (Exception) { }
				throw;
			}
			finally
			{
				Disconnect();
			}
		}

		public void GetIssueCategories(List<IssueCategory> categories)
		{
			try
			{
				Settings.Log("GetIssueCategories");
				Connect();
				GetIssueCategoriesCmd cmd = new GetIssueCategoriesCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), Socket, JunkGenerator);
				cmd.Send();
				if (cmd.IMR() != IssueManagementResult.OK)
				{
					throw new Exception("Failed to collect issue categories");
				}
				cmd.Get(categories);
				Settings.Log("Done");
			}
			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}

		/// <summary>
		/// Reads every attached file fully into memory before connecting, so a missing or
		/// unreadable file throws before any server contact; FileShare.ReadWrite lets it read files
		/// another process still has open for writing.
		/// </summary>
		public void SubmitIssue(byte aircraftID, int categoryID, string description, List<string> files)
		{
			try
			{
				List<IssueFile> data = new List<IssueFile>();
				try
				{
					foreach (string fileName in files)
					{
						using (FileStream inputStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
						{
							using (var reader = new BinaryReader(inputStream))
							{
								// Only the bare file name is sent with the bytes; the directory
								// part is dropped.
								IssueFile file = new IssueFile(Path.GetFileName(fileName), null);
								file.Data = new byte[inputStream.Length];
								reader.Read(file.Data, 0, file.Data.Length);
								data.Add(file);
							}
						}
					}
				}
				catch (Exception) { throw; }
				Settings.Log("SubmitIssue");
				// The flag passed to Connect is true only when at least one file was read; an
				// empty files list gives false.
				Connect(data.Count > 0);
				UploadIssueCmd cmd = new UploadIssueCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), aircraftID, categoryID, description, data, Socket, JunkGenerator);
				cmd.Send();
				if (cmd.IMR() != IssueManagementResult.OK)
				{
					throw new Exception("Failed to submit issue");
				}
				Settings.Log("Done");
			}
			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}

		public void GetKnownIssues(byte aircraftID, int categoryID, List<KnownIssue> kis)
		{
			try
			{
				Settings.Log("GetKnownIssues");
				Connect();
				GetKnownIssuesCmd cmd = new GetKnownIssuesCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), aircraftID, categoryID, Socket, JunkGenerator);
				cmd.Send();
				if (cmd.IMR() != IssueManagementResult.OK)
				{
					throw new Exception("Failed to submit issue");
				}
				cmd.Get(kis);
				Settings.Log("Done");
			}
			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}

		/// <summary>
		/// The core and EFB checks return true only for UpdateAvailable; any other result yields
		/// false.
		/// </summary>
		public bool IsThereCoreUpdate(SimType type, string family, string version)
		{
			try
			{
				Settings.Log("IsThereUpdate for core");
				Connect();
				CheckCoreVersionCmd cmd = new CheckCoreVersionCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), type, family, version, Socket, JunkGenerator);
				cmd.Send();
				bool r = cmd.AFR() == AFResult.UpdateAvailable;
				Settings.Log("Done");
				return r;
			}

			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}

		public bool IsThereEfbUpdate(SimType type, string version)
		{
			try
			{
				Settings.Log("IsThereUpdate for efb");
				Connect();
				CheckEfbVersionCmd cmd = new CheckEfbVersionCmd(Settings.User, Settings.SysInfo.GetSuitableDeviceID(), type, version, Socket, JunkGenerator);
				cmd.Send();
				bool r = cmd.AFR() == AFResult.UpdateAvailable;
				Settings.Log("Done");
				return r;
			}

			catch (SocketException)
			{
				throw new Exception(Resources.ConnectionFailed);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				Disconnect();
			}
		}
	}
}
