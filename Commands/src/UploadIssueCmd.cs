using System.Collections.Generic;
using System.Net.Sockets;

namespace Commands
{
    /// <summary>
    /// Upload issue command to upload new issue.
    /// User will request server's job ID before the request.
    /// </summary>
    public class UploadIssueCmd : ProductIssueCommand
    {
        /// <summary>
        /// Storage is empty on the client and is filled in by the copy constructor with the given
        /// value.
        /// </summary>
        protected string Description { get; set; }
        protected string Storage { get; set; }
        public List<IssueFile> Files { get; protected set; }

        /// <summary>
        /// Constructs a command object
        /// </summary>
        /// <param name="mail">E-mail of current user</param>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        /// <param name="jg">Junk generator</param>
        public UploadIssueCmd(string mail, string deviceID, int aircraftID, int categoryID, string description, List<IssueFile> files, Socket s, System.Random jg) : base(Command.UploadIssue, mail, deviceID, aircraftID, categoryID, s, jg) 
        { 
            Description = description;
            Files = files;
            Storage = "";
        }
        /// <summary>
        /// Copy cosntructor
        /// </summary>
        public UploadIssueCmd(UploadIssueCmd cmd, string storage, Socket s, System.Random jg) : base(cmd, s, jg) 
        { 
            Description = cmd.Description;
            // The copy starts with no files; it carries the text fields and not the payload.
            Files = new List<IssueFile>();
            Storage = storage;
        }
        /// <summary>
        /// Constructs a command object. This constructor should be used by the server when need to load command parameters.
        /// Command should be received already. Socket param is just used for load of the remaining parameters.
        /// </summary>
        /// <param name="s">Socket. After command is constructed socket will be unusable because it's used for receiving/sending data</param>
        protected UploadIssueCmd(Socket s) : base(Command.UploadIssue, s) 
        { 
            Description = "";
            Storage = "";
            Files = new List<IssueFile>();
        }

        /// <summary>
        /// Read issue ID from response
        /// </summary>
        /// <returns></returns>
        public string GetID()
        {
            // Reads one string from the socket; the caller must do this after the status is read.
            return ReadString();
        }
        /// <summary>
        /// Sends command to user if send doesn't have files to send
        /// </summary>
        public void SendWithoutFiles()
        {
            // Wire format without a file count; a reader that calls Load expects the count, so
            // only a matching reader can parse this form.
            base.Send(false);
            // write description
            Write(Description);
            // write storage
            Write(Storage);
            SendPacket();
        }

        /// <summary>
        /// Order: header, IDs, description, storage, file count, then name and data for each file;
        /// Load mirrors it.
        /// </summary>
        public override void Send(bool immediately = true)
        {
            base.Send(false);
            // write description
            Write(Description);
            // write storage
            Write(Storage);
            // write reports. Directory content
            writer.Write((double)Files.Count);
            foreach (IssueFile f in Files)
            {
                Write(f.Name);
                Write(f.Data);
            }
            if (immediately)
            {
                SendPacket();
            }
        }

        public override void Load()
        {
            base.Load();
            Description = ReadString();
            Storage = ReadString();
            // The count is read as an int; zero or a negative value adds no files.
            int cnt = SocketUtils.getInt(Socket);
            for (int i = 0; i < cnt; ++i)
            {
                string name = ReadString();
                byte[] data = ReadBuffer();
                // Files are appended to the list and it is not cleared first, so calling Load
                // twice would add duplicates.
                Files.Add(new IssueFile(name, data));
            }
        }
    }
}
