/*
 * Converts double arrays to and from their raw bytes, and hex digits to and from their values 0 to
 * 15.
 */
using System;

namespace Commands
{
    public static class Converter
    {
        #region Methods

        public static byte[] Convert(double[] values)
        {
            // BlockCopy copies memory as it is, so the byte order is that of the running machine;
            // three doubles give 24 bytes.
            byte[] results = new byte[values.Length * sizeof(double)];

            Buffer.BlockCopy(values, 0, results, 0, results.Length);

            return (results);
        }

        /// <summary>
        /// Trailing bytes short of a whole double are dropped, e.g. 20 bytes give 2 doubles.
        /// </summary>
        public static double[] Convert(byte[] bytes)
        {
            double[] results = new double[bytes.Length / sizeof(double)];

            Buffer.BlockCopy(bytes, 0, results, 0, results.Length * sizeof(double));

            return (results);
        }

        /// <summary>
        /// Char '0'-'9' and 'a'-'f' are supported. Case do not matter.
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static byte Convert(char c)
        {
            switch(c)
            {
                case '0' : return (0);
                case '1' : return (1);
                case '2' : return (2);
                case '3' : return (3);
                case '4' : return (4);
                case '5' : return (5);
                case '6' : return (6);
                case '7' : return (7);
                case '8' : return (8);
                case '9' : return (9);
                case 'A' : case 'a' : return (10);
                case 'B' : case 'b' : return (11);
                case 'C' : case 'c' : return (12);
                case 'D' : case 'd' : return (13);
                case 'E' : case 'e' : return (14);
                case 'F' : case 'f' : return (15);

                // Any other character yields Byte.MaxValue, which lies outside 0 to 15 and so
                // marks an invalid digit.
                default : return (Byte.MaxValue);
            }
        }

        public static char Convert(byte b, bool f, out bool failed)
        {
            // failed starts as the passed f, so a flag passed through several calls stays true
            // once any call fails. For example, b = 16 returns '0' and sets failed, and later
            // valid bytes do not clear it.
            failed = f;

            switch(b)
            {
                case 0 : return('0');
                case 1 : return('1');
                case 2 : return('2');
                case 3 : return('3');
                case 4 : return('4');
                case 5 : return('5');
                case 6 : return('6');
                case 7 : return('7');
                case 8 : return('8');
                case 9 : return('9');
                // Letters come out in lower case.
                case 10 : return('a');
                case 11 : return('b');
                case 12 : return('c');
                case 13 : return('d');
                case 14 : return('e');
                case 15 : return('f');

                default : failed = true; return ('0');
            }
        }
        
        #endregion
    }
}
