/*
 * Talks to a server over a request and reply protocol. Each public operation logs, opens a
 * connection, builds a command from the configured user and the machine's MAC address, sends it,
 * checks the reply's result code and disconnects in a finally block. Registration, update and
 * confirmation calls also record the last known registration and confirmation state in two
 * properties that callers read afterwards. The private helpers RegisterUser() and Update send on a
 * connection that their caller has already opened. The install methods chain GetPackageData, a
 * download to a local file and zip extraction into a target folder, clearing the old folder before
 * extracting and deleting the downloaded archive afterwards.
 */
using System;
using System.Linq;
using Commands;

namespace IxreLio.DORMELIANet
{
    /// <summary>
    /// Each operation connects and disconnects on its own, so no connection stays open between
    /// public calls. Only the two status properties carry state from one call to the next.
    /// </summary>
    public class UMConnection : Connection
    {
        /// <summary>
        /// Set by QueryUserStatus, both RegisterUser methods, UpdateUser, Update and Confirm. A
        /// Waiting reply from the server is never stored here; it is turned into NotRegistered,
        /// with the waiting state moved to CurrentConfStatus.
        /// </summary>
        public RegistrationStatus CurrentRegStatus { get; private set; }
        /// <summary>
        /// Waiting means a confirmation code is pending, and Failed means the last Update was
        /// rejected. Confirmed is stored only after Confirm succeeds, together with a Registered
        /// registration status.
        /// </summary>
        public ConfirmationStatus CurrentConfStatus { get; private set; }

        public UMConnection(Settings settings) : base(settings)
        {
            // The object starts as NotRegistered with Unknown confirmation until a query,
            // registration or confirmation replaces them.
            CurrentRegStatus = RegistrationStatus.NotRegistered;
            CurrentConfStatus = ConfirmationStatus.Unknown;
        }


        private string Description(ActivationCodeResult acr)
        {
            // Successful maps to an empty string, but ActivatePurchaseCode calls this only for
            // other results. Values without a case fall through to UnexpectedError.
            switch (acr)
            {
                case ActivationCodeResult.Successful:
                    return "";
                case ActivationCodeResult.InvalidUser:
                    return Properties.Resources.InvalidUser;
                case ActivationCodeResult.ActiveLicenseFound:
                    return Properties.Resources.ActiveLicenseFound;
                case ActivationCodeResult.CodeNotFound:
                    return Properties.Resources.CodeNotFound;
                case ActivationCodeResult.ParentAircraftNotActivated:
                    return Properties.Resources.ParentAircraftNotActivated;
            }

            return Properties.Resources.UnexpectedError;
        }

        /// <summary>
        /// Creates the directory, including any missing parent directories, only when it does not
        /// already exist.
        /// </summary>
        private void CreateDirectory(string path)
        {
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Unlike the other operations, this one lets a SocketException reach the caller unchanged.
        /// QueryUserStatus relies on that to turn it into its own Failed state and ConnectionFailed
        /// message. The raw server status is returned, including Waiting, and neither property is
        /// changed here.
        /// </summary>
        public RegistrationStatus GetUserStatus(string user, string deviceID)
        {
            try
            {
                Settings.Log("GetUserStatus");
                // Connect runs inside the try, so the Disconnect in the finally block also runs
                // when connecting fails.
                Connect();
                GetUserStatus_DecryptedCmd cmd
                    = new GetUserStatus_DecryptedCmd(user, deviceID, Socket, JunkGenerator);
                cmd.Send();
                RegistrationStatus res = cmd.RegistrationStatus();
                Settings.Log("Done");
                return res;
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
        /// Asks the server about the configured user and this machine's MAC address, then stores
        /// the answer in the two status properties. On any exception both properties are set to
        /// Failed and Unknown before the exception is rethrown, so callers can read a consistent
        /// failed state afterwards. When the reply is not Waiting, CurrentConfStatus keeps whatever
        /// value it held before.
        /// </summary>
        public void QueryUserStatus()
        {
            CurrentRegStatus = RegistrationStatus.NotRegistered;

            try
            {
                Settings.Log("QueryUserStatus");
                // GetUserStatus connects and disconnects by itself. The Disconnect in the finally
                // block below runs once more after that call has returned or thrown.
                CurrentRegStatus = GetUserStatus(Settings.User, Settings.SysInfo.MACAddress);
                // A Waiting reply is stored as NotRegistered together with a Waiting confirmation,
                // the same mapping both RegisterUser methods use. Any other reply is kept as the
                // registration status.
                if (CurrentRegStatus == RegistrationStatus.Waiting)
                {
                    CurrentRegStatus = RegistrationStatus.NotRegistered;
                    CurrentConfStatus = ConfirmationStatus.Waiting;
                }
                Settings.Log("Done");
            }
            catch (System.Net.Sockets.SocketException se)
            {
                // The socket error is replaced by a new Exception that carries only the
                // ConnectionFailed resource text. Callers therefore see a localized message rather
                // than the socket error code.
                CurrentRegStatus = RegistrationStatus.Failed;
                CurrentConfStatus = ConfirmationStatus.Unknown;
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                CurrentRegStatus = RegistrationStatus.Failed;
                CurrentConfStatus = ConfirmationStatus.Unknown;
                throw;
            }
            finally
            {
                Disconnect();
            }

            // These two log lines are reached only on success, because every catch branch above
            // ends by throwing.
            Settings.Log("Reg status " + CurrentRegStatus.ToString());
            Settings.Log("Conf status " + CurrentConfStatus.ToString());
        }

        /// <summary>
        /// The caller's list is filled by cmd.Get only after the server reports OK. Any other
        /// result throws before the list is touched.
        /// </summary>
        public void GetUserLicenses(System.Collections.Generic.List<License> licenses)
        {
            try
            {
                Settings.Log("GetUserLicenses");
                Connect();
                GetUserLicensesCmd cmd
                    = new GetUserLicensesCmd(Settings.User, Settings.SysInfo.MACAddress, Socket, JunkGenerator);
                cmd.Send();
                // Send has already completed the exchange; AMR reads the server's result code from
                // the reply.
                if (cmd.AMR() != AircraftManagementResult.OK)
                    throw new Exception("Failed to collect active licenses");

                cmd.Get(licenses);
                Settings.Log("Done");
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Fills the five caller-supplied lists in one request. This is the only operation here
        /// that checks an SMCStatus result code rather than an AircraftManagementResult. The result
        /// of cmd.Get is returned as is, so a partial or failed collection shows up in the returned
        /// AircraftDataCollectionResult rather than as an exception.
        /// </summary>
        public AircraftDataCollectionResult GetAllAircraftData(System.Collections.Generic.List<Aircraft> aircrafts, System.Collections.Generic.List<AircraftFamily> families, System.Collections.Generic.List<ObjectLicenses> licenses, System.Collections.Generic.List<LiveryBase> liveries, System.Collections.Generic.List<AirlineSounds> sounds)
        {
            try
            {
                Settings.Log("GetAllAircraftData");
                Connect();
                GetAllAircraftDataCmd cmd
                    = new GetAllAircraftDataCmd(Settings.User, Settings.SysInfo.MACAddress, Socket, JunkGenerator);
                cmd.Send();
                if (cmd.SMC() != Commands.SystemManagementCommands.SMCStatus.OK)
                    throw new Exception("Failed to collect aircraft data");

                // Settings is passed to Get together with the lists, unlike the license and issue
                // queries, which pass only their list.
                var res = cmd.Get(aircrafts, families, licenses, liveries, sounds, Settings);
                Settings.Log("Done");
                return res;
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// The aircraft is identified to the server only by a.ID, so a null aircraft throws a
        /// NullReferenceException inside the try. That exception is then rethrown unchanged.
        /// </summary>
        public void GetLiveriesForAircraft(Aircraft a, System.Collections.Generic.List<LiveryBase> liveries)
        {
            try
            {
                Settings.Log("GetLiveriesForAircraft");
                Connect();
                GetLiveriesForAircraftCmd cmd
                    = new GetLiveriesForAircraftCmd(Settings.User, Settings.SysInfo.MACAddress, a.ID, Socket, JunkGenerator);
                cmd.Send();
                if (cmd.AMR() != AircraftManagementResult.OK)
                    throw new Exception("Failed to collect liveries");

                cmd.Get(liveries, Settings);
                Settings.Log("Done");
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// All three confirm methods build their command before Confirm opens the connection.
        /// Confirm then attaches the live socket to the command before sending it.
        /// </summary>
        public void ConfirmUser(Guid confirmationCode)
        {
            Settings.Log("ConfirmUser");
            Confirm(new ConfirmUserCmd(Settings.User, Settings.SysInfo.MACAddress, confirmationCode, Socket, JunkGenerator));
            Settings.Log("Done");
        }

        public void ConfirmMail(Guid confirmationCode)
        {
            Settings.Log("ConfirmMail");
            Confirm(new ConfirmMailCmd(Settings.User, Settings.SysInfo.MACAddress, confirmationCode, Socket, JunkGenerator));
            Settings.Log("Done");
        }

        /// <summary>
        /// Logs under the label ConfirmUser2 but otherwise follows the same path as ConfirmUser,
        /// with a ConfirmHardwareCmd.
        /// </summary>
        public void ConfirmHardware(Guid confirmationCode)
        {
            Settings.Log("ConfirmUser2");
            Confirm(new ConfirmHardwareCmd(Settings.User, Settings.SysInfo.MACAddress, confirmationCode, Socket, JunkGenerator));
            Settings.Log("Done");
        }

        /// <summary>
        /// Dispatches on the supplied status. NotRegistered re-registers the configured user,
        /// InvalidHardware re-binds the account to this machine and InvalidMail sends a new mail
        /// address. The helpers called here do not connect by themselves, so they depend on the
        /// Connect call below. userMail must not be null for the InvalidHardware and InvalidMail
        /// cases, because both helpers read it.
        /// </summary>
        public void UpdateUser(RegistrationStatus status, string userMail = "")
        {
            CurrentRegStatus = status;
            // The new status is stored before anything else, even for Registered, which returns
            // without connecting. A status with no case below still connects and disconnects, but
            // no command is sent.
            if (CurrentRegStatus == RegistrationStatus.Registered)
                return;

            try
            {
                Settings.Log("UpdateUser " + (int)CurrentRegStatus);
                Connect();
                switch (CurrentRegStatus)
                {
                    case RegistrationStatus.NotRegistered:
                        {
                            // The private overload always registers Settings.User; the userMail
                            // argument is ignored in this branch.
                            RegisterUser();
                        }
                        break;
                    case RegistrationStatus.InvalidHardware:
                        {
                            // Update, called inside this helper, throws when the server rejects
                            // the change, and the catch below rethrows it after Disconnect.
                            UpdateHardware(userMail);
                        }
                        break;
                    case RegistrationStatus.InvalidMail:
                        {
                            // The new address is sent as given, with no fallback to Settings.User,
                            // so an empty userMail is sent empty.
                            UpdateMail(userMail);
                        }
                        break;
                }
                Settings.Log("Done");
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Sends an update command on the already open connection and maps its UpdateStatus onto
        /// the two properties. CanUpdate means a confirmation is now pending, and OK means the
        /// account is registered at once. All three update paths share this method, so each
        /// rejection raises the same UpdateHardwareFailed message.
        /// </summary>
        void Update(UpdateCmd cmd)
        {
            cmd.Send();
            UpdateStatus us = cmd.UpdateStatus();
            switch (us)
            {
                case UpdateStatus.CanUpdate:
                    {
                        // CurrentRegStatus is left as the status UpdateUser stored; only the
                        // confirmation becomes Waiting.
                        CurrentConfStatus = ConfirmationStatus.Waiting;
                    }
                    break;
                case UpdateStatus.OK:
                    {
                        // OK needs no further confirmation, so the registration is complete and
                        // the confirmation state is cleared to Unknown.
                        CurrentRegStatus = RegistrationStatus.Registered;
                        CurrentConfStatus = ConfirmationStatus.Unknown;
                    }
                    break;
                default:
                    {
                        CurrentConfStatus = ConfirmationStatus.Failed;
                    }
                    break;
            }

            // Only CanUpdate and OK count as success. Every other status throws after recording
            // ConfirmationStatus.Failed.
            if (us == UpdateStatus.CanUpdate || us == UpdateStatus.OK)
                return;
            throw new Exception(Properties.Resources.UpdateHardwareFailed);
        }

        /// <summary>
        /// Unlike the other update paths, this one is public and manages its own connection,
        /// calling Update directly between Connect and Disconnect.
        /// </summary>
        public void UpdateDeprecatedHardware()
        {
            try
            {
                Settings.Log("UpdateDeprecatedHardware");
                Connect();
                Update(new UpdateDeprecatedHardwareCmd(Settings.User, Settings.SysInfo.MACAddress, Socket, JunkGenerator));
                Settings.Log("Done");
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// userMail.Length is read first, so a null userMail throws a NullReferenceException. An
        /// empty string falls back to the configured user; for example, "" sends Settings.User,
        /// while "a@b" sends "a@b".
        /// </summary>
        void UpdateHardware(string userMail)
        {
            string user = (userMail.Length > 0) ? userMail : Settings.User;
            Update(new UpdateHardwareCmd(user, Settings.SysInfo.MACAddress, Socket, JunkGenerator));
        }

        /// <summary>
        /// The address itself is sent in the user position of UpdateMailCmd.
        /// </summary>
        void UpdateMail(string userMail)
        {
            Update(new UpdateMailCmd(userMail, Settings.SysInfo.MACAddress, Socket, JunkGenerator));
        }

        /// <summary>
        /// Registers the given user name rather than Settings.User and manages its own connection,
        /// so it can be called without UpdateUser.
        /// </summary>
        public void RegisterUser(string user)
        {
            try
            {
                Settings.Log("RegisterUser");
                Connect();
                RegisterUserCmd command = new RegisterUserCmd(user, Settings.SysInfo.MACAddress, Socket, JunkGenerator);
                command.Send();
                // The confirmation status is reset to Unknown on every reply, and to Waiting, with
                // the registration status NotRegistered, only when the reply is Waiting.
                CurrentRegStatus = command.RegistrationStatus();
                CurrentConfStatus = ConfirmationStatus.Unknown;
                if (CurrentRegStatus == RegistrationStatus.Waiting)
                {
                    CurrentConfStatus = ConfirmationStatus.Waiting;
                    CurrentRegStatus = RegistrationStatus.NotRegistered;
                }
                Settings.Log("Done");
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Sends on the connection opened by UpdateUser and does no logging, exception mapping or
        /// disconnecting of its own.
        /// </summary>
        void RegisterUser()
        {
            RegisterUserCmd command = new RegisterUserCmd(Settings.User, Settings.SysInfo.MACAddress, Socket, JunkGenerator);
            command.Send();
            CurrentRegStatus = command.RegistrationStatus();
            // The status mapping is the same as in the public overload, written as an if/else
            // instead of a reset followed by an override.
            if (CurrentRegStatus != RegistrationStatus.Waiting)
            {
                CurrentConfStatus = ConfirmationStatus.Unknown;
            }
            else
            {
                CurrentConfStatus = ConfirmationStatus.Waiting;
                CurrentRegStatus = RegistrationStatus.NotRegistered;
            }
        }

        /// <summary>
        /// Shared by the three confirm methods. It connects, sends the given command and records
        /// success. On failure both properties keep their earlier values, and the exception message
        /// names the ConfirmationStatus the server returned.
        /// </summary>
        void Confirm(ConfirmCmd cmd)
        {
            try
            {
                Settings.Log("Confirm");
                Connect();
                // The command was constructed before Connect, so it is handed the Socket that is
                // current after connecting.
                cmd.Socket = Socket;
                cmd.Send();
                ConfirmationStatus status = cmd.ConfirmationStatus();
                // Any status other than Confirmed throws and leaves the confirmation pending, so
                // the next code is sent. Only on Confirmed is the user registered.
                if (status != ConfirmationStatus.Confirmed)
                    throw new Exception("Confirmation failed with error " + status.ToString());

                // Because non-Confirmed results threw above, status is always Confirmed at this
                // point.
                CurrentConfStatus = status;
                CurrentRegStatus = RegistrationStatus.Registered;
                Settings.Log("Done");
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Compares the installed version string with the server's version for this aircraft's ID
        /// and Type. Socket errors still throw with the ConnectionFailed text, while server result
        /// codes never throw.
        /// </summary>
        public bool IsThereUpdate(Aircraft ac, string installedVersion)
        {
            try
            {
                Settings.Log("IsThereUpdate for aircraft");
                Connect();
                CheckAircraftVersionCmd cmd
                    = new CheckAircraftVersionCmd(Settings.User, Settings.SysInfo.MACAddress, ac.ID, ac.Type, installedVersion, Socket, JunkGenerator);
                cmd.Send();
                // Any result other than NewAircraftAvailable, including an error, yields false
                // instead of throwing.
                bool res = cmd.AMR() == AircraftManagementResult.NewAircraftAvailable;
                Settings.Log("Done");
                return res;
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Fetches one livery by aircraft ID, livery ID and simulator type. The Livery object is
        /// returned only after an OK result.
        /// </summary>
        public Livery GetLivery(int aircraftID, int liveryID, SimType type)
        {
            try
            {
                Settings.Log("GetLivery");
                Connect();
                GetLiveryCmd cmd
                    = new GetLiveryCmd(Settings.User, Settings.SysInfo.MACAddress, aircraftID, liveryID, type, Socket, JunkGenerator);
                cmd.Send();
                // The reply is read with Get only after OK, so a failed request never returns a
                // partly built Livery.
                if (cmd.AMR() != AircraftManagementResult.OK)
                    throw new Exception("Failed to collect livery");

                Livery res = cmd.Get();
                Settings.Log("Done");
                return res;
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Adds the livery descriptions for one aircraft and simulator type to the caller's list,
        /// after the server reports OK.
        /// </summary>
        public void GetLiveriesList(int aircraftID, SimType type, System.Collections.Generic.List<LiveryDescription> ld)
        {
            try
            {
                Settings.Log("GetLiveriesList");
                Connect();
                GetLiveriesListCmd cmd
                    = new GetLiveriesListCmd(Settings.User, Settings.SysInfo.MACAddress, aircraftID, type, Socket, JunkGenerator);
                cmd.Send();
                if (cmd.AMR() != AircraftManagementResult.OK)
                    throw new Exception("Failed to collect liveries list");

                cmd.Get(ld);
                Settings.Log("Done");
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// The livery is identified to the server by li.AircraftID, the given type and li.ID, and
        /// compared against installedVersion.
        /// </summary>
        public bool IsThereUpdate(Livery li, SimType type, string installedVersion)
        {
            try
            {
                Settings.Log("IsThereUpdate for livery");
                Connect();
                CheckLiveryVersionCmd cmd
                    = new CheckLiveryVersionCmd(Settings.User, Settings.SysInfo.MACAddress, li.AircraftID, type, li.ID, installedVersion, Socket, JunkGenerator);
                cmd.Send();
                // Any result other than NewAircraftAvailable yields false; no error is raised for
                // other results.
                bool res = cmd.AMR() == AircraftManagementResult.NewAircraftAvailable;
                Settings.Log("Done");
                return res;
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Sends Settings.LauncherVersion and returns the server's LauncherCheckResult unchanged.
        /// Interpreting that result, including any error value, is left to the caller, and nothing
        /// here throws for it.
        /// </summary>
        public LauncherCheckResult CheckLauncherVersion()
        {
            try
            {
                Settings.Log("GetLauncherVersion");
                Connect();
                CheckLauncherVersionDecryptedCmd cmd
                    = new CheckLauncherVersionDecryptedCmd(Settings.User, Settings.SysInfo.MACAddress, Settings.LauncherVersion, Socket, JunkGenerator);
                cmd.Send();
                LauncherCheckResult res = cmd.LCR();
                Settings.Log("Done");
                return res;
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Fills the caller's list with the server's issue categories once the result is
        /// IssueManagementResult.OK.
        /// </summary>
        public void GetIssueCategories(System.Collections.Generic.List<IssueCategory> categories)
        {
            try
            {
                Settings.Log("GetIssueCategories");
                Connect();
                GetIssueCategoriesCmd cmd
                    = new GetIssueCategoriesCmd(Settings.User, Settings.SysInfo.MACAddress, Socket, JunkGenerator);
                cmd.Send();
                if (cmd.IMR() != IssueManagementResult.OK)
                    throw new Exception("Failed to collect issue categories");

                cmd.Get(categories);
                Settings.Log("Done");
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }


        /// <summary>
        /// Reads every attachment fully into memory before connecting. A missing or unreadable file
        /// therefore fails before any network traffic, although the finally block still calls
        /// Disconnect. A null files list throws at the foreach, and an empty list submits the issue
        /// with no attachments.
        /// </summary>
        public void SubmitIssue(int aircraftID, int categoryID, string description, System.Collections.Generic.List<string> files)
        {
            try
            {
                // extract data from files
                System.Collections.Generic.List<IssueFile> finalFiles = new System.Collections.Generic.List<IssueFile>();
                try
                {
                    // A file that cannot be opened or read stops the submission with its error.
                    // Files are opened for reading, beside a program still writing them.
                    foreach (string f in files)
                    {
                        // FileShare.ReadWrite lets the file be opened even while another handle
                        // holds it open for writing.
                        using (var sourceStream = System.IO.File.Open(f, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                        {
                            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(sourceStream))
                            {
                                // Only the file name is kept, without its directory; for example,
                                // "C:\logs\run.txt" is sent as "run.txt".
                                IssueFile issueFile = new IssueFile(System.IO.Path.GetFileName(f), null);
                                // The buffer is sized from the stream's length at the moment the
                                // file is opened.
                                issueFile.Data = new byte[sourceStream.Length];
                                reader.Read(issueFile.Data, 0, issueFile.Data.Length);
                                finalFiles.Add(issueFile);
                            }
                        }
                    }
                }
                catch (Exception ex) 
                { 
                    throw;
                }

                Settings.Log("SubmitIssue");
                // Connect receives true only when at least one attachment was read, and false for
                // a text-only issue.
                Connect(finalFiles.Count > 0);
                UploadIssueCmd cmd
                    = new UploadIssueCmd(Settings.User, Settings.SysInfo.MACAddress, aircraftID, categoryID, description, finalFiles, Socket, JunkGenerator);
                cmd.Send();
                // The command carries the description and all file contents in one Send. Anything
                // but OK throws after the upload has been attempted.
                if (cmd.IMR() != IssueManagementResult.OK)
                    throw new Exception("Failed to submit issue");
                Settings.Log("Done");
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Fills the caller's list with the known issues for one aircraft and category, after the
        /// server reports OK.
        /// </summary>
        public void GetKnownIssues(int aircraftID, int categoryID, System.Collections.Generic.List<KnownIssue> kis)
        {
            try
            {
                Settings.Log("GetKnownIssues");
                Connect();
                GetKnownIssuesCmd cmd
                    = new GetKnownIssuesCmd(Settings.User, Settings.SysInfo.MACAddress, aircraftID, categoryID, Socket, JunkGenerator);
                cmd.Send();
                if (cmd.IMR() != IssueManagementResult.OK)
                    throw new Exception("Failed to submit issue");

                cmd.Get(kis);
                Settings.Log("Done");
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// The family name, the simulator type and the installed version are sent together. Socket
        /// errors still surface as ConnectionFailed.
        /// </summary>
        public bool IsThereCoreUpdate(SimType type, string family, string version)
        {
            try
            {
                Settings.Log("IsThereUpdate for core");
                Connect();
                CheckCoreVersionCmd cmd
                    = new CheckCoreVersionCmd(Settings.User, Settings.SysInfo.MACAddress, type, family, version, Socket, JunkGenerator);
                cmd.Send();
                // Only AFResult.NewVersionAvailable returns true; every other result reads as no update.
                bool res = cmd.AFR() == AFResult.NewVersionAvailable;
                Settings.Log("Done");
                return res;
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }


        /// <summary>
        /// Mirrors IsThereCoreUpdate without a family: only NewVersionAvailable yields true.
        /// </summary>
        public bool IsThereEfbUpdate(SimType type, string version)
        {
            try
            {
                Settings.Log("IsThereUpdate for efb");
                Connect();
                CheckEfbVersionCmd cmd
                    = new CheckEfbVersionCmd(Settings.User, Settings.SysInfo.MACAddress, type, version, Socket, JunkGenerator);
                cmd.Send();
                bool res = cmd.AFR() == AFResult.NewVersionAvailable;
                Settings.Log("Done");
                return res;
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        // Purchase codes

        public void ActivatePurchaseCode(string code)
        {
            try
            {
                Settings.Log("ActivatePurchaseCode");
                Connect();
                ActivateCodeCmd cmd
                    = new ActivateCodeCmd(Settings.User, Settings.SysInfo.MACAddress, code, Socket, JunkGenerator);
                cmd.Send();
                // Result is read after Send. Any value other than Successful is turned into a
                // user-facing message by Description, and unknown values get the UnexpectedError
                // text.
                ActivationCodeResult acr = cmd.Result();
                if (acr != ActivationCodeResult.Successful)
                    throw new Exception(Description(acr));
                Settings.Log("Done");
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }


        /// <summary>
        /// Package commands are built with a null socket. This method connects, hands them the live
        /// Socket and lets LoadData run the exchange instead of Send. It returns the path the
        /// command reports in PackagePath, and the connection is closed before the caller starts
        /// the actual download.
        /// </summary>
        public string GetPackageData(GetPackageDataCmd cmd)
        {
            try
            {
                // collect product
                Settings.Log("Collecting " + cmd.Name() + " package data");
                Connect();
                // Without this assignment the command would still hold the null socket it was
                // constructed with.
                cmd.Socket = Socket;
                PackageResult pr = cmd.LoadData();
                if (pr != PackageResult.OK)
                    throw new Exception("Download failed with: " + pr.ToString());
                Settings.Log("Done, Package path = " + cmd.PackagePath);
                // The path is returned only after an OK PackageResult; any other result throws
                // with the result name in the message.
                return cmd.PackagePath;
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Download a package
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="folder"></param>
        /// <param name="updater"> Package Download will be aborted if user cancels download during this operation </param>
        /// <returns> File path </returns>
        string DownloadPackage(GetPackageDataCmd cmd, string folder, IUpdater updater)
        {
            // GetPackageData connects and disconnects by itself, and the resulting path is handed
            // to the overload that takes the path and the updater.
            Settings.Log("Downloading " + cmd.Name());
            
            // Start the downloading
            return DownloadPackage(GetPackageData(cmd), updater);
        }

        /// <summary>
        /// Download and unzip a package
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="folder"></param>
        /// <param name="updater"> Package installation will be aborted if user cancels download during this operation </param>
        /// <returns> Location of the unzipped package </returns>
        /// <exception cref="IUpdater.DownloadCancelledByUserException"> Throws this exception when user cancels download through UI </exception>
        string InstallPackage(GetPackageDataCmd cmd, string folder, IUpdater updater)
        {
            // path starts empty so that the finally block can always try to delete it, even when
            // the download throws first. File.Delete on an empty path throws, and that exception
            // is swallowed there.
            string path = string.Empty;
            try
            {
                Settings.Log("Installing " + cmd.Name());
                // DownloadCancelledByUser is read right after this call returns, so a cancellation
                // raised during the download is seen before anything is extracted.
                path = DownloadPackage(cmd, folder, updater);

                // If user cancels download during the previous download, don't actually extract anything, as the download is incomplete
                if (DownloadCancelledByUser)
                {
                    throw new IUpdater.DownloadCancelledByUserException();
                }

                // CheckZip runs before the target folder is removed, so it is reached while the
                // previous installation is still in place.
                CheckZip(path);
                try
                {
                    // ZipFile.ExtractToDirectory fails when a file it would write already exists,
                    // so the old folder is removed first. Errors here, such as the folder not
                    // existing yet, are ignored, and extraction recreates the folder.
                    System.IO.Directory.Delete(folder, true);
                }
                catch (Exception ex)
                {
                }
                if (updater != null) updater.SetStatus(Properties.Resources.DecompressingPackage);
                // Extracts the archive into folder, creating the folder if it does not exist.
                System.IO.Compression.ZipFile.ExtractToDirectory(path, folder);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                try
                {
                    // The downloaded archive is deleted on success, on failure and on
                    // cancellation, and any error while deleting it is ignored.
                    System.IO.File.Delete(path);
                }
                catch (Exception ex)
                {
                }
            }
            Settings.Log("Done");
            return folder;
        }

        /// <summary>
        /// Install family data
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="family"></param>
        /// <param name="folder"></param>
        /// <param name="updater"></param>
        /// <param name="subfoldersToExclude"> Subfolders that will not be deleted upon update ( If subfolder is a file, it gets checked as well) </param>
        /// <returns></returns>
        /// <exception cref="IUpdater.DownloadCancelledByUserException"> Throws this exception when user cancels download through UI </exception>
        string InstallFamilyData(GetPackageDataCmd cmd, string family, string folder, IUpdater updater, string[] subfoldersToExclude = null)
        {
            // Like InstallPackage, but it can keep chosen entries of the target folder when
            // replacing it. With subfoldersToExclude null the whole folder is deleted; otherwise
            // only its top-level entries that differ from an exclusion are removed. It also maps
            // socket errors to ConnectionFailed and calls Disconnect in the finally block.
            Settings.Log("Installing " + cmd.Name());
            string path = "";
            try
            {
                // Download the file
                path = DownloadPackage(cmd, Settings.RootDirectory, updater);

                // If user cancels download during the previous download, don't actually extract anything, as the download is incomplete
                if (DownloadCancelledByUser)
                {
                    throw new IUpdater.DownloadCancelledByUserException();
                }

                // Runs before any entry of the target folder is deleted.
                CheckZip(path);
                try
                {
                    // Exclude all the subfolders specified
                    if (subfoldersToExclude == null)
                    {
                        // No exclusions, remove all folder files
                        if (System.IO.Directory.Exists(folder))
                            System.IO.Directory.Delete(folder, true);
                    }
                    else
                    {
                        // Otherwise - we're specifying a list; parse the folder contents and delete all the files / folders that don't match any of specified entries
                        string[] folderContents = System.IO.Directory.EnumerateFileSystemEntries(folder).ToArray();
                        // Only the top level of the folder is examined, and an excluded subfolder
                        // is kept with all of its contents. If the folder does not exist,
                        // EnumerateFileSystemEntries throws, the outer empty catch ignores it, and
                        // extraction below creates the folder.
                        foreach (string entry in folderContents)
                        {
                            foreach (string exclusion in subfoldersToExclude)
                            {
                                // EnumerateFileSystemEntries yields full paths, so each exclusion
                                // must be a full path as well. Separators (backslash or slash, repeated
                                // or trailing) count as one and case is ignored, so "C:\X\Data\"
                                // matches "c:\x/data". An entry that differs from the exclusion is
                                // deleted; with the single exclusion InstallEfb passes, every
                                // entry but that one is removed.
                                if (string.Compare(SamePath(entry), SamePath(exclusion), StringComparison.InvariantCultureIgnoreCase) != 0)
                                {
                                    try
                                    {
                                        // It's a folder, remove
                                        var attr = System.IO.File.GetAttributes(entry);
                                        // The attributes are read again for each exclusion, so a
                                        // deletion that fails, for example on a locked file, is
                                        // skipped by the inner catch and the loop moves on.
                                        if (attr.HasFlag(System.IO.FileAttributes.Directory))
                                            System.IO.Directory.Delete(entry, true);
                                        // It's a file, remove
                                        else
                                            System.IO.File.Delete(entry);
                                    }
                                    catch(Exception ex)
                                    {
                                        //No operations
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
                Settings.Log("Decompressing package");

                // Entries kept by the exclusions remain, so extraction fails if the archive
                // contains a file at a path that still exists.
                System.IO.Compression.ZipFile.ExtractToDirectory(path, folder);

                Settings.Log("Done");
                return folder;
            }
            catch (System.Net.Sockets.SocketException se)
            {
                throw new Exception(Properties.Resources.ConnectionFailed);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                // GetPackageData has already disconnected, so this Disconnect runs on a closed
                // connection. The archive is then removed the same way as in InstallPackage.
                Disconnect();
                try
                {
                    System.IO.File.Delete(path);
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Normalizes a path for comparison by splitting on both separator kinds, dropping empty
        /// pieces and joining with single backslashes. For example, "C:/Games//Data\" becomes
        /// "C:\Games\Data", and a leading "\\" is dropped, so "\\srv\share" becomes "srv\share".
        /// </summary>
        static string SamePath(string path)
        {
            return string.Join("\\", path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Installs the default sound set into DORMELIADefaultSounds(st). The package is requested
        /// with the cache's DefaultSounds value in the airline ID position. The cache is refreshed
        /// only when the install returns without throwing.
        /// </summary>
        public string InstallDefaultSounds(SimType st, IUpdater updater = null)
        {
            string path = Settings.DORMELIADefaultSounds(st);
            string res = InstallPackage(new GetSoundsPackageDataCmd(Settings.User, Settings.SysInfo.MACAddress,
                                                                    Settings.AirlinesCache.DefaultSounds, null, JunkGenerator), path, updater);
            Settings.AirlinesCache.UpdateDefaultSounds(st, Settings);
            return res;
        }

        /// <summary>
        /// Installs one airline's sounds into DORMELIASounds(st, airlineID) and then refreshes that
        /// airline's entry in AirlinesCache. If the install throws, the cache is not updated.
        /// </summary>
        public string InstallSounds(SimType st, int airlineID, IUpdater updater = null)
        {
            string path = Settings.DORMELIASounds(st, airlineID);
            string res = InstallPackage(new GetSoundsPackageDataCmd(Settings.User, Settings.SysInfo.MACAddress,
                                                                    airlineID, null, JunkGenerator), path, updater);
            Settings.AirlinesCache.UpdateSounds(airlineID, st, Settings);
            return res;
        }

        /// <summary>
        /// Returns the folder the aircraft package was extracted into, which is the folder passed
        /// in.
        /// </summary>
        public string InstallAircraft(string folder, Aircraft ac, IUpdater updater = null)
        {
            return InstallPackage(new GetAircraftPackageDataCmd(Settings.User, Settings.SysInfo.MACAddress,
                                                                ac.ID, ac.Type, null, JunkGenerator), folder, updater);
        }

        /// <summary>
        /// Extracts navigation data into Settings.NavData(type), replacing that folder's contents;
        /// the returned folder path is not used.
        /// </summary>
        public void InstallNavData(SimType type, IUpdater updater = null)
        {
            InstallPackage(new GetNavdataPackageDataCmd(Settings.User, Settings.SysInfo.MACAddress,
                                                          null, JunkGenerator), Settings.NavData(type), updater);
        }

        public void InstallLivery(string folder, SimType type, global::IxreLio.DORMELIAUpdateChain.LiveryCacheItem li, IUpdater updater = null)
        {
            InstallPackage(new GetLiveryPackageDataCmd(Settings.User, Settings.SysInfo.MACAddress,
                                                    li.AircraftID, type, li.ID, null, JunkGenerator), folder, updater);
        }

        /// <summary>
        /// Downloads the launcher package without extracting it, so the returned string is the
        /// downloaded file's path rather than a folder.
        /// </summary>
        public string DownloadLauncher(IUpdater updater = null)
        {
            return DownloadPackage(new GetLauncherPackageDataDecryptedCmd(Settings.User, Settings.SysInfo.MACAddress,
                                                                          null, JunkGenerator), Settings.RootDirectory, updater);
        }

        public string InstallCore(SimType type, string family, IUpdater updater = null)
        {
            // The folder path is a plain concatenation, so DORMELIAData(type) must already end
            // with a separator. For example, "...\Data\" + "A320" gives "...\Data\A320".
            string folder = Settings.DORMELIAData(type) + family;
            GetCorePackageDataCmd cmd = new GetCorePackageDataCmd(Settings.User, Settings.SysInfo.MACAddress, family, type, null, JunkGenerator);
            return InstallFamilyData(cmd, family, folder, updater);
        }

        /// <summary>
        /// The exclusion list has a single entry, which the deletion loop in InstallFamilyData
        /// handles as described there.
        /// </summary>
        public string InstallEfb(SimType type, IUpdater updater = null)
        {
            // The EFB extracts into DORMELIA_CORE(type) and keeps only the entry whose full path
            // equals DORMELIAData(type). That folder survives only when it sits directly inside
            // the core folder.
            string[] exclude = { Settings.DORMELIAData(type) };
            GetEfbPackageDataCmd cmd = new GetEfbPackageDataCmd(Settings.User, Settings.SysInfo.MACAddress, type, null, JunkGenerator);
            return InstallFamilyData(cmd, "", Settings.DORMELIA_CORE(type), updater, exclude);
        }

        /// <summary>
        /// Has no try/finally of its own, because GetPackageData already connects and disconnects
        /// around its request.
        /// </summary>
        public void InstallAircraftGsx(Aircraft ac, IUpdater updater = null)
        {
            Settings.Log("InstallGsx");
            string path = Settings.GsxAircraftFolder(ac);
            // The GSX folder is created before the download so that the target file
            // Settings.GetGsxFile(ac) has a directory to go into.
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);
            // base. selects the base class's three-argument DownloadPackage, which writes to the
            // GSX file path, rather than this class's private overload. Nothing is extracted or
            // deleted afterwards.
            base.DownloadPackage(GetPackageData(new GetGsxPackageDataCmd(Settings.User, Settings.SysInfo.MACAddress, ac.ID, ac.Type, null, JunkGenerator)), updater, Settings.GetGsxFile(ac));
            Settings.Log("Done");
        }
    }
}
