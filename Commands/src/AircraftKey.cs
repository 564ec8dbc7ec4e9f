/*
 * Hides 32 doubles in a random buffer of Size bytes and recovers them with the same Guid and
 * device ID. Create fills the buffer with random bytes, views it as doubles, and writes each
 * transformed input value at a slot chosen by the next digit of the Guid text. Extract walks the
 * same slots and applies the inverse transform. Both calls derive the operation from the Guid and
 * the shift from the device ID, so the values only come back when both receive identical
 * arguments.
 */
using Commands;
using System;
using System.Text;

namespace Commands
{
    public class AircraftKey
    {
        private const int _guidChars = 32;
        private const int _complexer = 2;
        private const int _max_gc_val = 16;
        private const int _page = 32;
        private const int _keySize = 1024;

        private enum Operation
        {
            Addition,
            Subtraction,
            Multiplication,
            Division,
            END
        }
        /// <summary>
        /// Byte length of the buffer: 1024 doubles at 8 bytes each, which is 8192 bytes.
        /// </summary>
        public int Size { get { return _keySize * sizeof(double); } }
        public AircraftKey()
        { 
        }
        /// <summary>
        /// Sums each character minus '0'; for an all-digit ID this is the digit sum, so "123" gives
        /// 6.
        /// </summary>
        private double GetDeviceShift(string deviceID)
        {
            double shift = 0;
            for (int i = 0; i < deviceID.Length; i++)
            {
                shift += deviceID[i] - '0';
            }
            return shift;
        }
        private double ShiftValue(double value, double shift, Operation op)
        {
            switch (op)
            {
                case Operation.Addition:
                    return value + shift;
                case Operation.Subtraction:
                    return value - shift;
                case Operation.Multiplication:
                    return value * shift;
                case Operation.Division:
                    return value / shift;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Undoes ShiftValue for each operation and is used by Extract on the same operation and
        /// shift.
        /// </summary>
        private double ClearValue(double value, double shift, Operation op)
        {
            switch (op)
            {
                case Operation.Addition:
                    return value - shift;
                case Operation.Subtraction:
                    return value + shift;
                case Operation.Multiplication:
                    return value / shift;
                case Operation.Division:
                    return value * shift;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Adds the converted value of each Guid character, skipping those that convert to 255, and
        /// reduces the sum modulo 4, so only the four real operations can result.
        /// </summary>
        private Operation GetOperation(Guid guid)
        {
            string str = guid.ToString();
            int key = 0;
            foreach (char c in str)
            {
                byte b = Converter.Convert(c);
                if (b != 255)
                {
                    key += b;
                }
            }
            return (Operation)(key % (int)(Operation.END));
        }
        public byte[] Create(Random junkGenerator, Guid refGuid, string deviceID, double[] value)
        {
            // Any length other than 32 yields an empty array and no key.
            if (value.Length != _guidChars)
            {
                return new byte[0];
            }
            byte[] raw = new byte[Size];
            junkGenerator.NextBytes(raw);
            double[] key = Converter.Convert(raw);
            Operation op = GetOperation(refGuid);
            double shift = GetDeviceShift(deviceID);
            string str = refGuid.ToString();
            int pos = 0;
            for (int i = 0; i < value.Length; i++)
            {
                // A converted value of 255 marks a separator, so the next character is used
                // instead; the separators in the Guid text are never adjacent, so one retry is
                // enough.
                byte b = Converter.Convert(str[pos++]);
                if (b == 255)
                {
                    b = Converter.Convert(str[pos++]);
                }
                // Each index owns a 32-slot page, and the digit picks an even offset within it;
                // digit 7 at index 3 gives 7*2 + 3*32 = 110.
                int place = b * _complexer + i * _page;
                key[place] = ShiftValue(value[i], shift, op);
            }
            return Converter.Convert(key);
        }
        public double[] Extract(byte[] key, Guid refGuid, string deviceID)
        {
            double[] value = new double[_guidChars];
            double[] raw = Converter.Convert(key);
            Operation op = GetOperation(refGuid);
            double shift = GetDeviceShift(deviceID);
            string str = refGuid.ToString();
            int pos = 0;
            for (int i = 0; i < value.Length; i++)
            {
                byte b = Converter.Convert(str[pos++]);
                if (b == 255)
                {
                    b = Converter.Convert(str[pos++]);
                }
                int place = b * _complexer + i * _page;
                value[i] = ClearValue(raw[place], shift, op);
            }
            return value;
        }
    }

}
