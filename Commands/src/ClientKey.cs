/*
 * Hides a Guid in 4932 random bytes as a chain of hops. Each stored byte is the converted value of
 * one Guid character plus a shift derived from the device ID, and that same byte is also the
 * distance to the next stored byte. Create builds the chain, and the two-argument Load reads the
 * buffer from the socket and walks the same chain to rebuild the Guid text.
 */
using System;
using System.Net.Sockets;

namespace Commands
{
    public class ClientKey
    {
        private const int _MAX_SHIFT_VAL = 100;
        private const int _MAX_BYTE = 255;
        private const int _guidChars = 32;
        private const int _guidArea = 4222;
        private const int _shiftArea = 710;
        private const int _intialShitPos = 4254;
        private const int _key_size = 4932;
		private static readonly int[] _guid_sep = { 8, 12, 16, 20 };
        /// <summary>
        /// Sums the character codes and keeps the remainder modulo 100, so "AB" gives (65 + 66) %
        /// 100 = 31.
        /// </summary>
        private static int GetDeviceShift(string deviceID)
        {
            int const_shift = 0;
            for (int i = 0; i < deviceID.Length; i++)
            {
                const_shift += deviceID[i];
            }

            return const_shift % _MAX_SHIFT_VAL;
        }
        public static byte[] Create(Random junkGenerator, Guid guid, string deviceID)
        {
            byte[] list = new byte[_key_size];
            junkGenerator.NextBytes(list);
            int const_shift = GetDeviceShift(deviceID);
            // The start is indirect: the byte at index 4254 plus the shift, at most 255 + 99 =
            // 354, selects the byte that holds the first position.
            int pos = list[list[_intialShitPos] + const_shift];
            string guid_str = guid.ToString();
            for (int i = 0; i < guid_str.Length; i++)
            {
                byte b = Converter.Convert(guid_str[i]);
                if (b != _MAX_BYTE)
                {
                    // If converted values are at most 15, each hop is at most 15 + 99 = 114, so
                    // the last write lands at or below 255 + 31*114 = 3789, inside the buffer.
                    byte pos_shift = (byte)(b + const_shift);
                    list[pos] = pos_shift;
                    pos += pos_shift;                    
                }
            }
            return list;
        }
        public static byte[] Load(Socket s)
        {
            byte[] obscured = new byte[_key_size];
            SocketUtils.getBuffer(s, obscured, true, true);
            return obscured;
        }
        public static Guid Load(Socket s, string deviceID)
        {
            byte[] list = Load(s);
            int const_shift = GetDeviceShift(deviceID);
            int pos = list[list[_intialShitPos] + const_shift];
            string guid_str = "";
            for (int i = 0; i < _guidChars; i++)
            {
                // Hyphens go before digits 8, 12, 16 and 20, giving the 8-4-4-4-12 layout that new
                // Guid parses.
                if (i == _guid_sep[0]
                    || i == _guid_sep[1]
                    || i == _guid_sep[2]
                    || i == _guid_sep[3])
                {
                    guid_str += "-";
                }
                byte b = list[pos];
                pos += b;
                guid_str += Converter.Convert((byte)(b - const_shift), false, out _).ToString();
            }
            return new Guid(guid_str);
        }

    }
}
