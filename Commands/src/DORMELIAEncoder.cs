/*
 * Hides a Guid and a payload in random buffers. EncryptGuid stores the 32 digit values of the Guid
 * in a 21087-byte random key as a hop chain, and the start and stride of that chain come from a
 * shift that the key selects itself; DecryptGuid walks the chain back. The EncryptValue overloads
 * scatter a string or 32 doubles through a 14336-byte random buffer viewed as 1792 doubles, where
 * each Guid digit chooses both the slot of an item and the arithmetic applied to it, so the
 * Decrypt methods need the same digits. Convert maps between a Guid and its digit values.
 */
using System;

namespace Commands
{
	public static class DORMELIAEncoder
	{
		private enum Operation
		{
			Add,
			Sub,
			Mul,
			Div,
			END
		}

		public const int _guidSize = 32;

		private const byte _maxShift = 200;

		private const byte _minShift = 10;

		private const int _complexity = 3;

		private const int _shiftAreaSize = 255;

		private const int _shiftValuePos = 12;

		private const int _page = 48;

		/// <summary>
		/// Values above 15 map to '-'.
		/// </summary>
		private static char FromByte(byte b)
		{
			return b switch
			{
				0 => '0',
				1 => '1',
				2 => '2',
				3 => '3',
				4 => '4',
				5 => '5',
				6 => '6',
				7 => '7',
				8 => '8',
				9 => '9',
				10 => 'A',
				11 => 'B',
				12 => 'C',
				13 => 'D',
				14 => 'E',
				15 => 'F',
				_ => '-',
			};
		}

		private static byte FromHex(char c)
		{
			return c switch
			{
				'0' => 0,
				'1' => 1,
				'2' => 2,
				'3' => 3,
				'4' => 4,
				'5' => 5,
				'6' => 6,
				'7' => 7,
				'8' => 8,
				'9' => 9,
				'a' or 'A' => 10,
				'b' or 'B' => 11,
				'c' or 'C' => 12,
				'd' or 'D' => 13,
				'e' or 'E' => 14,
				'f' or 'F' => 15,
				_ => 255,
			};
		}

		/// <summary>
		/// Reads the byte whose index is stored at key[12] and clamps it to 10..200; key[12] = 40
		/// with key[40] = 5 gives 10.
		/// </summary>
		private static int GetShift(byte[] key, int shiftValuePos)
		{
			int const_shift = key[key[shiftValuePos]];
			if (const_shift < 10)
			{
				const_shift = 10;
			}
			if (const_shift >= 200)
			{
				const_shift = 200;
			}
			return const_shift;
		}

		public static int KeySize()
		{
			return 21087;
		}

		public static int ValueSize()
		{
			return 14336;
		}

		private static int GuidSum(byte[] guid)
		{
			int key = 0;
			foreach (byte b in guid)
			{
				key += b;
			}
			return key;
		}

		/// <summary>
		/// The same digit picks the operation and serves as its operand, so for digit values 0..15,
		/// Mul only gets 2, 6, 10 or 14 and Div only gets 3, 7, 11 or 15, never zero.
		/// </summary>
		private static Operation GetOp(int key)
		{
			return (Operation)(key % 4);
		}

		private static byte[] D2B(double[] values)
		{
			byte[] bytes = new byte[values.Length * 8];
			Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
			return bytes;
		}

		private static double[] B2D(byte[] bytes)
		{
			double[] doubles = new double[bytes.Length / 8];
			Buffer.BlockCopy(bytes, 0, doubles, 0, bytes.Length);
			return doubles;
		}

		private static double EncryptValue(double value, int key)
		{
			return GetOp(key) switch
			{
				Operation.Add => value + (double)key, 
				Operation.Sub => value - (double)key, 
				Operation.Mul => value * (double)key, 
				Operation.Div => value / (double)key, 
				_ => value / (double)key, 
			};
		}

		private static double DecryptValue(double value, int key)
		{
			return GetOp(key) switch
			{
				Operation.Add => value - (double)key, 
				Operation.Sub => value + (double)key, 
				Operation.Mul => value / (double)key, 
				Operation.Div => value * (double)key, 
				_ => value * (double)key, 
			};
		}

		private static double[] CreateValueBuffer(byte[] guid, Random junkGenerator)
		{
			byte[] raw_data = new byte[ValueSize()];
			junkGenerator.NextBytes(raw_data);
			return B2D(raw_data);
		}

		/// <summary>
		/// The product of the first two digits, at most 15*15 = 225, is added to every value slot.
		/// </summary>
		private static int GlobalShift(byte[] guid)
		{
			return guid[0] * guid[1];
		}

		/// <summary>
		/// Each stored byte is a digit plus the shift, so subtracting the shift restores the digit,
		/// and the byte times 3 is the step; with the maximum shift of 200 the chain starts at 855,
		/// and 31 steps of at most 645 end at 20850, inside the 21087-byte key.
		/// </summary>
		public static byte[] DecryptGuid(byte[] key)
		{
			int const_shift = GetShift(key, 12);
			int pos = const_shift * 3 + 255;
			int index = 0;
			byte[] guid = new byte[_guidSize];
			while (index < _guidSize)
			{
				byte b = key[pos];
				guid[index++] = (byte)(b - const_shift);
				pos += b * 3;
			}
			return guid;
		}

		public static string Convert(byte[] guid)
		{
			string guid_str = "";
			int[] guid_sep = new int[4] { 8, 12, 16, 20 };
			for (int i = 0; i < guid.Length; i++)
			{
				if (i == guid_sep[0] || i == guid_sep[1] || i == guid_sep[2] || i == guid_sep[3])
				{
					guid_str += "-";
				}
				guid_str += FromByte(guid[i]);
			}
			return guid_str;
		}

		public static byte[] Convert(Guid guid)
		{
			byte[] raw = new byte[_guidSize];
			int pos = 0;
			// Guid.ToString gives 36 characters; the four hyphens map to 255 and are skipped,
			// leaving 32 digits.
			string guid_str = guid.ToString();
			for (int i = 0; i < guid_str.Length; i++)
			{
				byte b = FromHex(guid_str[i]);
				if (b < 255)
				{
					raw[pos++] = b;
				}
			}
			return raw;
		}

		public static byte[] EncryptGuid(byte[] guid, Random junkGenerator)
		{
			byte[] raw_key = new byte[KeySize()];
			junkGenerator.NextBytes(raw_key);
			int const_shift = GetShift(raw_key, 12);
			int pos = const_shift * 3 + 255;
			int index = 0;
			while (index < _guidSize)
			{
				byte b = (byte)(guid[index] + const_shift);
				raw_key[pos] = b;
				pos += b * 3;
				index++;
			}
			return raw_key;
		}

		public static byte[] EncryptValue(byte[] guid, string value, Random junkGenerator)
		{
			double[] raw_data = CreateValueBuffer(guid, junkGenerator);
			// At most 31 characters fit, because digit 0 places the length and digits 1..31 place
			// the characters.
			int max_items = ((value.Length < guid.Length - 1) ? value.Length : (guid.Length - 1));
			int const_shift = GlobalShift(guid);
			raw_data[const_shift + guid[0] * 3] = EncryptValue(max_items, guid[0]);
			for (int i = 0; i < max_items; i++)
			{
				// Slot = shift + digit*3 + page*48; digit*3 is at most 45, so pages never overlap,
				// and the highest slot is 225 + 45 + 31*48 = 1758 of 1792.
				raw_data[const_shift + guid[i + 1] * 3 + (i + 1) * 48] = EncryptValue(value[i], guid[i + 1]);
			}
			return D2B(raw_data);
		}

		public static byte[] EncryptValue(byte[] guid, double[] value, Random junkGenerator)
		{
			double[] raw_data = CreateValueBuffer(guid, junkGenerator);
			int const_shift = GlobalShift(guid);
			// If the lengths differ, nothing is written and the result is only random data.
			if (guid.Length == value.Length)
			{
				for (int i = 0; i < value.Length; i++)
				{
					raw_data[const_shift + guid[i] * 3 + i * 48] = EncryptValue(value[i], guid[i]);
				}
			}
			return D2B(raw_data);
		}

		public static string DecryptStringValue(byte[] key, byte[] guid)
		{
			string res = "";
			double[] raw_data = B2D(key);
			int const_shift = GlobalShift(guid);
			// Adding 0.01 before truncation means a round-trip result such as 4.9999999 after
			// division still reads as 5.
			int max_items = (int)(DecryptValue(raw_data[const_shift + guid[0] * 3], guid[0]) + 0.01);
			for (int i = 0; i < max_items; i++)
			{
				res += (char)(ushort)(DecryptValue(raw_data[const_shift + guid[i + 1] * 3 + (i + 1) * 48], guid[i + 1]) + 0.01);
			}
			return res;
		}

		public static double[] DecryptDoubleValue(byte[] key, byte[] guid)
		{
			double[] res = new double[guid.Length];
			double[] raw_data = B2D(key);
			int const_shift = GlobalShift(guid);
			for (int i = 0; i < guid.Length; i++)
			{
				res[i] = DecryptValue(raw_data[const_shift + guid[i] * 3 + i * 48], guid[i]);
			}
			return res;
		}
	}

}
