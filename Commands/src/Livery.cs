using System;
using System.IO;
using System.Net.Sockets;

namespace Commands
{
    public class Livery : LiveryBase
    {
        public byte[] Avatar { get; set; }

        public Livery() : base()
        {
            Avatar = Array.Empty<byte>();
        }
        public Livery(int id, string name, int aircraftID, string regNum, int version, int airlineID, bool active, byte[]? avatar = null) : base(id, name, aircraftID, regNum, version, airlineID, active)
        {
            if (avatar is null)
            {
                Avatar = Array.Empty<byte>();
            }
            else
            {
                Avatar = avatar;
            }
        }

        public Livery(Livery other) : base(other)
        {
            Avatar = Array.Empty<byte>();
        }

        /// <summary>
        /// Check this livery supports type of sim
        /// </summary>
        /// <param name="type">Sim type</param>
        /// <returns></returns>
        public bool Support(SimType type)
        {
            // None means any sim, so every livery supports it.
            if (type == SimType.None)
            {
                return true;
            }
            foreach (Sim simName in SuitableSims)
            {
                if (simName.Type == type)
                {
                    return true;
                }
            }
            return false;
        }
        public override void Write(PacketMaker pm)
        {
            base.Write(pm);
            // Write Avatar
            pm.Write(Avatar);
        }
        public override void Read(Socket s)
        {
            base.Read(s);
            // Read Avatar
            int sizeOfAvatar = SocketUtils.getInt(s);
            // A negative size is rejected before any allocation.
            if (sizeOfAvatar < 0)
            {
                throw new InvalidDataException("Invalid avatar size");
            }
            Avatar = ReadAvatar(s, sizeOfAvatar);
        }

        private static byte[] ReadAvatar(Socket s, int size)
        {
            if (size == 0)
            {
                return Array.Empty<byte>();
            }
            using var ms = new MemoryStream();
            // Memory grows in steps of at most 81920 bytes, so a large claimed size is not
            // allocated in one go before the data arrives.
            byte[] chunk = new byte[Math.Min(size, 81920)];
            int remaining = size;
            while (remaining > 0)
            {
                int len = Math.Min(remaining, chunk.Length);
                if (len != chunk.Length)
                {
                    // Only the last, shorter piece gets a smaller buffer, because getBuffer is
                    // given the whole array to fill.
                    chunk = new byte[len];
                }
                SocketUtils.getBuffer(s, chunk, true);
                ms.Write(chunk, 0, len);
                // Example: 200000 bytes are read as 81920 + 81920 + 36160.
                remaining -= len;
            }
            return ms.ToArray();
        }
    }
}
