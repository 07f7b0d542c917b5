/*
 * Checks serial numbers and unlock codes, counts days from a fixed epoch to get the executable's
 * age, collects help-text lines, and runs a small pattern matcher. Beg accepts a 22-character
 * serial number if its product code matches, its embedded date parses and falls inside a fixed
 * window, and its four checksum letters match. Beg also accepts a 10-character code that matches a
 * row of a fixed table, and it records the Deluxe flag when a serial number passes. HelpText
 * appends lines to one shared static list, which HtInit must create first. RegExp compiles a
 * pattern with MakePattern, and FindPattern and FindLastPattern then search with MatchPat and
 * MatchOne, using positions that start at 1 and 0 for "not found".
 */
using System;
using System.Collections.Generic;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Localization;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using System.Windows.Forms;

namespace Mireto.DP.Core.Helpers {
	#region class Beg

	/// <summary>
	/// Static serial-number checks whose results are shared through static fields; OkayUnlockCode
	/// writes Deluxe as a side effect.
	/// </summary>
	public class Beg {

		/// <summary>
		/// Added to each checksum sum before the modulo; at 0 it leaves every checksum letter
		/// unchanged.
		/// </summary>
		public const ushort Scramble = 0;

		public static string SerialNumber = string.Empty;
		
		//
		//  check one section of the serial number
		//
		public static char UnlockCodeChecksum_check_letter (byte num1, byte num2, byte num3, byte num4, myString ser_num) {
			// Sums three characters of the serial number, taken as bytes, plus num4. It then maps
			// the sum into 1..26 and adds 64, so the result is always a letter from 'A' to 'Z'.
			// For example, a total of 200 gives 200 % 26 = 18, plus 1 is 19, and 19 + 64 = 83,
			// which is 'S'. The largest possible total is 4 × 255, which fits in a ushort.
			ushort Dig_total = (ushort) ((byte) ser_num[num1] +
				(byte) ser_num[num2] + (byte) ser_num[num3] + num4);
			Dig_total = (ushort)((Dig_total + Scramble) % 26 + 1);
			char Letter = (char) (Dig_total + 64);
			return Letter;
		}
		/// <summary>
		/// Keeps only the low four bits, so myLO(0) is 0.
		/// </summary>
		public static byte myLO (ushort tmp) {
			return (byte) (tmp & 0xf);
		}
		/// <summary>
		/// Keeps bits 4 to 7 without shifting them down, so myHI(0) is 0.
		/// </summary>
		public static byte myHI (ushort tmp) {
			return (byte) (tmp & 0xf0);
		}
		/// <summary>
		/// Builds the four checksum letters from fixed triples of serial positions, each salted
		/// with the upper-cased characters at myString positions 21 and 22. Every call to myLO and
		/// myHI here receives 0, so the salts come down to c_low, c_high, their sum, and their
		/// absolute difference. Each salt is cast to byte, so it wraps above 255. The result is the
		/// four letters written into positions 1 to 4 of a four-space buffer.
		/// </summary>
		public static string UnlockCodeChecksum (string inSerNum) {
			myString ser_num = new myString(inSerNum);
			myString rtn = new myString("    ");
			byte c_low = (byte) char.ToUpper (ser_num[(byte) 21]);
			byte c_high = (byte) char.ToUpper (ser_num[(byte) 22]);
			rtn[(byte) 1] = UnlockCodeChecksum_check_letter (1, 3, 4,
				(byte) (myLO (0) + c_low), ser_num);
			rtn[(byte) 2] = UnlockCodeChecksum_check_letter (2, 10, 12,
				(byte) (myHI (0) + c_high), ser_num);
			rtn[(byte) 3] = UnlockCodeChecksum_check_letter (5, 11, 13,
				(byte) (myLO (0) + c_low + c_high), ser_num);
			rtn[(byte) 4] = UnlockCodeChecksum_check_letter (6, 7, 8,
				(byte) (myHI(0) + Math.Abs(c_high - c_low)), ser_num);
			string s = rtn.ToString();
			return s;
		}
		/// <summary>
		/// The checks run in order and stop at the first failure. An input that fails leaves Deluxe
		/// as it was, and a null argument throws.
		/// </summary>
		public static bool OkayUnlockCode (string ser_num, string prod_code) {
			// Every Substring call below assumes exactly 22 characters, so this check must come
			// first.
			if (ser_num.Length != 22) {
				return false;
			}
			// The last two characters must equal the product code. The comparison ignores case.
			if (prod_code.ToUpper() != (ser_num.Substring(20, 2)).ToUpper()) {
				return false;
			}
			// Six characters starting at zero-based index 9 hold the date. If FromPinnacleDate
			// returns null for them, the serial number is rejected.
			string d = ser_num.Substring (9, 6);
			DateTime? dx = Strings.FromPinnacleDate (d);
			if (!dx.HasValue)
				return false;
			DateTime? dFrom = Strings.FromPinnacleDate ("070102");
			DateTime? dTo = Strings.FromPinnacleDate ("150101");
			// Both bounds are inclusive. If either bound failed to parse, the lifted comparison is
			// false, so that side cannot reject the serial number.
			if (dx < dFrom || dx > dTo) {
				return false;
			}
			// The four characters at zero-based index 16 must equal the computed checksum exactly.
			// The checksum is always uppercase, so lowercase input fails here.
			if (UnlockCodeChecksum(ser_num) != ser_num.Substring(16, 4)) {
				return false;
			}
			// Set only on success: 'X' at zero-based index 8 turns Deluxe on, and any other
			// character turns it off.
			Deluxe = ser_num[8] == 'X';
			return true;
		}
		/// <summary>
		/// Accepts a code only if all 10 of its character codes equal one row of the fixed table,
		/// and the comparison is case-sensitive. The table is rebuilt on every call, and any length
		/// other than 10 returns false before the table is built.
		/// </summary>
		public static bool OkayFreeUnlockCode (string code) {
			const int NumFreeUnlockCodes = 40;
			const int UnlockCodeLength = 10;
			int[] c = new int[UnlockCodeLength];
			bool found = false;
			if (code.Length != UnlockCodeLength) {
				return false;
			}
			int[,] FreeUnlockCodes = new int[NumFreeUnlockCodes, UnlockCodeLength];
			FreeUnlockCodes[0, 0] = 67;
			FreeUnlockCodes[0, 1] = 51;
			FreeUnlockCodes[0, 2] = 57;
			FreeUnlockCodes[0, 3] = 75;
			FreeUnlockCodes[0, 4] = 87;
			FreeUnlockCodes[0, 5] = 52;
			FreeUnlockCodes[0, 6] = 54;
			FreeUnlockCodes[0, 7] = 71;
			FreeUnlockCodes[0, 8] = 69;
			FreeUnlockCodes[0, 9] = 50;
			FreeUnlockCodes[1, 0] = 67;
			FreeUnlockCodes[1, 1] = 51;
			FreeUnlockCodes[1, 2] = 56;
			FreeUnlockCodes[1, 3] = 84;
			FreeUnlockCodes[1, 4] = 77;
			FreeUnlockCodes[1, 5] = 52;
			FreeUnlockCodes[1, 6] = 50;
			FreeUnlockCodes[1, 7] = 89;
			FreeUnlockCodes[1, 8] = 80;
			FreeUnlockCodes[1, 9] = 55;
			FreeUnlockCodes[2, 0] = 74;
			FreeUnlockCodes[2, 1] = 56;
			FreeUnlockCodes[2, 2] = 52;
			FreeUnlockCodes[2, 3] = 89;
			FreeUnlockCodes[2, 4] = 69;
			FreeUnlockCodes[2, 5] = 57;
			FreeUnlockCodes[2, 6] = 51;
			FreeUnlockCodes[2, 7] = 67;
			FreeUnlockCodes[2, 8] = 77;
			FreeUnlockCodes[2, 9] = 54;
			FreeUnlockCodes[3, 0] = 88;
			FreeUnlockCodes[3, 1] = 54;
			FreeUnlockCodes[3, 2] = 57;
			FreeUnlockCodes[3, 3] = 84;
			FreeUnlockCodes[3, 4] = 75;
			FreeUnlockCodes[3, 5] = 50;
			FreeUnlockCodes[3, 6] = 56;
			FreeUnlockCodes[3, 7] = 65;
			FreeUnlockCodes[3, 8] = 83;
			FreeUnlockCodes[3, 9] = 52;
			FreeUnlockCodes[4, 0] = 80;
			FreeUnlockCodes[4, 1] = 53;
			FreeUnlockCodes[4, 2] = 55;
			FreeUnlockCodes[4, 3] = 83;
			FreeUnlockCodes[4, 4] = 81;
			FreeUnlockCodes[4, 5] = 51;
			FreeUnlockCodes[4, 6] = 54;
			FreeUnlockCodes[4, 7] = 90;
			FreeUnlockCodes[4, 8] = 88;
			FreeUnlockCodes[4, 9] = 52;
			FreeUnlockCodes[5, 0] = 69;
			FreeUnlockCodes[5, 1] = 54;
			FreeUnlockCodes[5, 2] = 53;
			FreeUnlockCodes[5, 3] = 88;
			FreeUnlockCodes[5, 4] = 70;
			FreeUnlockCodes[5, 5] = 55;
			FreeUnlockCodes[5, 6] = 52;
			FreeUnlockCodes[5, 7] = 65;
			FreeUnlockCodes[5, 8] = 83;
			FreeUnlockCodes[5, 9] = 50;
			FreeUnlockCodes[6, 0] = 84;
			FreeUnlockCodes[6, 1] = 50;
			FreeUnlockCodes[6, 2] = 55;
			FreeUnlockCodes[6, 3] = 87;
			FreeUnlockCodes[6, 4] = 83;
			FreeUnlockCodes[6, 5] = 52;
			FreeUnlockCodes[6, 6] = 54;
			FreeUnlockCodes[6, 7] = 67;
			FreeUnlockCodes[6, 8] = 80;
			FreeUnlockCodes[6, 9] = 51;
			FreeUnlockCodes[7, 0] = 84;
			FreeUnlockCodes[7, 1] = 52;
			FreeUnlockCodes[7, 2] = 54;
			FreeUnlockCodes[7, 3] = 90;
			FreeUnlockCodes[7, 4] = 69;
			FreeUnlockCodes[7, 5] = 51;
			FreeUnlockCodes[7, 6] = 55;
			FreeUnlockCodes[7, 7] = 80;
			FreeUnlockCodes[7, 8] = 78;
			FreeUnlockCodes[7, 9] = 57;
			FreeUnlockCodes[8, 0] = 66;
			FreeUnlockCodes[8, 1] = 52;
			FreeUnlockCodes[8, 2] = 56;
			FreeUnlockCodes[8, 3] = 90;
			FreeUnlockCodes[8, 4] = 72;
			FreeUnlockCodes[8, 5] = 53;
			FreeUnlockCodes[8, 6] = 51;
			FreeUnlockCodes[8, 7] = 82;
			FreeUnlockCodes[8, 8] = 80;
			FreeUnlockCodes[8, 9] = 50;
			FreeUnlockCodes[9, 0] = 67;
			FreeUnlockCodes[9, 1] = 50;
			FreeUnlockCodes[9, 2] = 55;
			FreeUnlockCodes[9, 3] = 77;
			FreeUnlockCodes[9, 4] = 75;
			FreeUnlockCodes[9, 5] = 51;
			FreeUnlockCodes[9, 6] = 54;
			FreeUnlockCodes[9, 7] = 76;
			FreeUnlockCodes[9, 8] = 72;
			FreeUnlockCodes[9, 9] = 53;
			FreeUnlockCodes[10, 0] = 72;
			FreeUnlockCodes[10, 1] = 56;
			FreeUnlockCodes[10, 2] = 53;
			FreeUnlockCodes[10, 3] = 83;
			FreeUnlockCodes[10, 4] = 84;
			FreeUnlockCodes[10, 5] = 57;
			FreeUnlockCodes[10, 6] = 52;
			FreeUnlockCodes[10, 7] = 78;
			FreeUnlockCodes[10, 8] = 76;
			FreeUnlockCodes[10, 9] = 51;
			FreeUnlockCodes[11, 0] = 74;
			FreeUnlockCodes[11, 1] = 50;
			FreeUnlockCodes[11, 2] = 51;
			FreeUnlockCodes[11, 3] = 80;
			FreeUnlockCodes[11, 4] = 76;
			FreeUnlockCodes[11, 5] = 55;
			FreeUnlockCodes[11, 6] = 52;
			FreeUnlockCodes[11, 7] = 75;
			FreeUnlockCodes[11, 8] = 69;
			FreeUnlockCodes[11, 9] = 53;
			FreeUnlockCodes[12, 0] = 65;
			FreeUnlockCodes[12, 1] = 57;
			FreeUnlockCodes[12, 2] = 55;
			FreeUnlockCodes[12, 3] = 67;
			FreeUnlockCodes[12, 4] = 80;
			FreeUnlockCodes[12, 5] = 52;
			FreeUnlockCodes[12, 6] = 54;
			FreeUnlockCodes[12, 7] = 78;
			FreeUnlockCodes[12, 8] = 69;
			FreeUnlockCodes[12, 9] = 50;
			FreeUnlockCodes[13, 0] = 80;
			FreeUnlockCodes[13, 1] = 51;
			FreeUnlockCodes[13, 2] = 52;
			FreeUnlockCodes[13, 3] = 88;
			FreeUnlockCodes[13, 4] = 77;
			FreeUnlockCodes[13, 5] = 53;
			FreeUnlockCodes[13, 6] = 55;
			FreeUnlockCodes[13, 7] = 75;
			FreeUnlockCodes[13, 8] = 78;
			FreeUnlockCodes[13, 9] = 57;
			FreeUnlockCodes[14, 0] = 67;
			FreeUnlockCodes[14, 1] = 57;
			FreeUnlockCodes[14, 2] = 53;
			FreeUnlockCodes[14, 3] = 87;
			FreeUnlockCodes[14, 4] = 76;
			FreeUnlockCodes[14, 5] = 52;
			FreeUnlockCodes[14, 6] = 50;
			FreeUnlockCodes[14, 7] = 88;
			FreeUnlockCodes[14, 8] = 66;
			FreeUnlockCodes[14, 9] = 51;
			FreeUnlockCodes[15, 0] = 72;
			FreeUnlockCodes[15, 1] = 56;
			FreeUnlockCodes[15, 2] = 55;
			FreeUnlockCodes[15, 3] = 84;
			FreeUnlockCodes[15, 4] = 81;
			FreeUnlockCodes[15, 5] = 53;
			FreeUnlockCodes[15, 6] = 57;
			FreeUnlockCodes[15, 7] = 66;
			FreeUnlockCodes[15, 8] = 68;
			FreeUnlockCodes[15, 9] = 54;
			FreeUnlockCodes[16, 0] = 70;
			FreeUnlockCodes[16, 1] = 53;
			FreeUnlockCodes[16, 2] = 54;
			FreeUnlockCodes[16, 3] = 77;
			FreeUnlockCodes[16, 4] = 75;
			FreeUnlockCodes[16, 5] = 52;
			FreeUnlockCodes[16, 6] = 51;
			FreeUnlockCodes[16, 7] = 89;
			FreeUnlockCodes[16, 8] = 71;
			FreeUnlockCodes[16, 9] = 55;
			FreeUnlockCodes[17, 0] = 84;
			FreeUnlockCodes[17, 1] = 55;
			FreeUnlockCodes[17, 2] = 53;
			FreeUnlockCodes[17, 3] = 66;
			FreeUnlockCodes[17, 4] = 89;
			FreeUnlockCodes[17, 5] = 51;
			FreeUnlockCodes[17, 6] = 52;
			FreeUnlockCodes[17, 7] = 68;
			FreeUnlockCodes[17, 8] = 83;
			FreeUnlockCodes[17, 9] = 57;
			FreeUnlockCodes[18, 0] = 65;
			FreeUnlockCodes[18, 1] = 54;
			FreeUnlockCodes[18, 2] = 52;
			FreeUnlockCodes[18, 3] = 75;
			FreeUnlockCodes[18, 4] = 83;
			FreeUnlockCodes[18, 5] = 56;
			FreeUnlockCodes[18, 6] = 53;
			FreeUnlockCodes[18, 7] = 78;
			FreeUnlockCodes[18, 8] = 90;
			FreeUnlockCodes[18, 9] = 51;
			FreeUnlockCodes[19, 0] = 77;
			FreeUnlockCodes[19, 1] = 55;
			FreeUnlockCodes[19, 2] = 56;
			FreeUnlockCodes[19, 3] = 69;
			FreeUnlockCodes[19, 4] = 84;
			FreeUnlockCodes[19, 5] = 53;
			FreeUnlockCodes[19, 6] = 50;
			FreeUnlockCodes[19, 7] = 72;
			FreeUnlockCodes[19, 8] = 74;
			FreeUnlockCodes[19, 9] = 52;
			FreeUnlockCodes[20, 0] = 83;
			FreeUnlockCodes[20, 1] = 50;
			FreeUnlockCodes[20, 2] = 54;
			FreeUnlockCodes[20, 3] = 66;
			FreeUnlockCodes[20, 4] = 71;
			FreeUnlockCodes[20, 5] = 52;
			FreeUnlockCodes[20, 6] = 56;
			FreeUnlockCodes[20, 7] = 67;
			FreeUnlockCodes[20, 8] = 84;
			FreeUnlockCodes[20, 9] = 55;
			FreeUnlockCodes[21, 0] = 65;
			FreeUnlockCodes[21, 1] = 51;
			FreeUnlockCodes[21, 2] = 50;
			FreeUnlockCodes[21, 3] = 76;
			FreeUnlockCodes[21, 4] = 90;
			FreeUnlockCodes[21, 5] = 55;
			FreeUnlockCodes[21, 6] = 54;
			FreeUnlockCodes[21, 7] = 75;
			FreeUnlockCodes[21, 8] = 68;
			FreeUnlockCodes[21, 9] = 57;
			FreeUnlockCodes[22, 0] = 84;
			FreeUnlockCodes[22, 1] = 56;
			FreeUnlockCodes[22, 2] = 55;
			FreeUnlockCodes[22, 3] = 69;
			FreeUnlockCodes[22, 4] = 82;
			FreeUnlockCodes[22, 5] = 51;
			FreeUnlockCodes[22, 6] = 54;
			FreeUnlockCodes[22, 7] = 74;
			FreeUnlockCodes[22, 8] = 68;
			FreeUnlockCodes[22, 9] = 52;
			FreeUnlockCodes[23, 0] = 89;
			FreeUnlockCodes[23, 1] = 52;
			FreeUnlockCodes[23, 2] = 53;
			FreeUnlockCodes[23, 3] = 74;
			FreeUnlockCodes[23, 4] = 90;
			FreeUnlockCodes[23, 5] = 51;
			FreeUnlockCodes[23, 6] = 50;
			FreeUnlockCodes[23, 7] = 81;
			FreeUnlockCodes[23, 8] = 67;
			FreeUnlockCodes[23, 9] = 55;
			FreeUnlockCodes[24, 0] = 88;
			FreeUnlockCodes[24, 1] = 53;
			FreeUnlockCodes[24, 2] = 50;
			FreeUnlockCodes[24, 3] = 90;
			FreeUnlockCodes[24, 4] = 71;
			FreeUnlockCodes[24, 5] = 54;
			FreeUnlockCodes[24, 6] = 51;
			FreeUnlockCodes[24, 7] = 65;
			FreeUnlockCodes[24, 8] = 87;
			FreeUnlockCodes[24, 9] = 57;
			FreeUnlockCodes[25, 0] = 68;
			FreeUnlockCodes[25, 1] = 51;
			FreeUnlockCodes[25, 2] = 52;
			FreeUnlockCodes[25, 3] = 71;
			FreeUnlockCodes[25, 4] = 75;
			FreeUnlockCodes[25, 5] = 57;
			FreeUnlockCodes[25, 6] = 54;
			FreeUnlockCodes[25, 7] = 80;
			FreeUnlockCodes[25, 8] = 70;
			FreeUnlockCodes[25, 9] = 53;
			FreeUnlockCodes[26, 0] = 88;
			FreeUnlockCodes[26, 1] = 50;
			FreeUnlockCodes[26, 2] = 57;
			FreeUnlockCodes[26, 3] = 66;
			FreeUnlockCodes[26, 4] = 89;
			FreeUnlockCodes[26, 5] = 52;
			FreeUnlockCodes[26, 6] = 55;
			FreeUnlockCodes[26, 7] = 70;
			FreeUnlockCodes[26, 8] = 76;
			FreeUnlockCodes[26, 9] = 53;
			FreeUnlockCodes[27, 0] = 77;
			FreeUnlockCodes[27, 1] = 54;
			FreeUnlockCodes[27, 2] = 53;
			FreeUnlockCodes[27, 3] = 69;
			FreeUnlockCodes[27, 4] = 75;
			FreeUnlockCodes[27, 5] = 51;
			FreeUnlockCodes[27, 6] = 52;
			FreeUnlockCodes[27, 7] = 70;
			FreeUnlockCodes[27, 8] = 65;
			FreeUnlockCodes[27, 9] = 57;
			FreeUnlockCodes[28, 0] = 75;
			FreeUnlockCodes[28, 1] = 55;
			FreeUnlockCodes[28, 2] = 50;
			FreeUnlockCodes[28, 3] = 67;
			FreeUnlockCodes[28, 4] = 76;
			FreeUnlockCodes[28, 5] = 56;
			FreeUnlockCodes[28, 6] = 57;
			FreeUnlockCodes[28, 7] = 71;
			FreeUnlockCodes[28, 8] = 81;
			FreeUnlockCodes[28, 9] = 51;
			FreeUnlockCodes[29, 0] = 84;
			FreeUnlockCodes[29, 1] = 53;
			FreeUnlockCodes[29, 2] = 56;
			FreeUnlockCodes[29, 3] = 88;
			FreeUnlockCodes[29, 4] = 89;
			FreeUnlockCodes[29, 5] = 50;
			FreeUnlockCodes[29, 6] = 55;
			FreeUnlockCodes[29, 7] = 74;
			FreeUnlockCodes[29, 8] = 80;
			FreeUnlockCodes[29, 9] = 57;
			FreeUnlockCodes[30, 0] = 82;
			FreeUnlockCodes[30, 1] = 52;
			FreeUnlockCodes[30, 2] = 56;
			FreeUnlockCodes[30, 3] = 70;
			FreeUnlockCodes[30, 4] = 77;
			FreeUnlockCodes[30, 5] = 50;
			FreeUnlockCodes[30, 6] = 53;
			FreeUnlockCodes[30, 7] = 69;
			FreeUnlockCodes[30, 8] = 68;
			FreeUnlockCodes[30, 9] = 55;
			FreeUnlockCodes[31, 0] = 81;
			FreeUnlockCodes[31, 1] = 53;
			FreeUnlockCodes[31, 2] = 56;
			FreeUnlockCodes[31, 3] = 75;
			FreeUnlockCodes[31, 4] = 83;
			FreeUnlockCodes[31, 5] = 52;
			FreeUnlockCodes[31, 6] = 50;
			FreeUnlockCodes[31, 7] = 90;
			FreeUnlockCodes[31, 8] = 76;
			FreeUnlockCodes[31, 9] = 55;
			FreeUnlockCodes[32, 0] = 70;
			FreeUnlockCodes[32, 1] = 54;
			FreeUnlockCodes[32, 2] = 57;
			FreeUnlockCodes[32, 3] = 83;
			FreeUnlockCodes[32, 4] = 81;
			FreeUnlockCodes[32, 5] = 50;
			FreeUnlockCodes[32, 6] = 53;
			FreeUnlockCodes[32, 7] = 66;
			FreeUnlockCodes[32, 8] = 75;
			FreeUnlockCodes[32, 9] = 55;
			FreeUnlockCodes[33, 0] = 80;
			FreeUnlockCodes[33, 1] = 54;
			FreeUnlockCodes[33, 2] = 52;
			FreeUnlockCodes[33, 3] = 68;
			FreeUnlockCodes[33, 4] = 74;
			FreeUnlockCodes[33, 5] = 57;
			FreeUnlockCodes[33, 6] = 55;
			FreeUnlockCodes[33, 7] = 75;
			FreeUnlockCodes[33, 8] = 72;
			FreeUnlockCodes[33, 9] = 51;
			FreeUnlockCodes[34, 0] = 74;
			FreeUnlockCodes[34, 1] = 54;
			FreeUnlockCodes[34, 2] = 56;
			FreeUnlockCodes[34, 3] = 72;
			FreeUnlockCodes[34, 4] = 81;
			FreeUnlockCodes[34, 5] = 51;
			FreeUnlockCodes[34, 6] = 57;
			FreeUnlockCodes[34, 7] = 78;
			FreeUnlockCodes[34, 8] = 71;
			FreeUnlockCodes[34, 9] = 55;
			FreeUnlockCodes[35, 0] = 67;
			FreeUnlockCodes[35, 1] = 50;
			FreeUnlockCodes[35, 2] = 54;
			FreeUnlockCodes[35, 3] = 83;
			FreeUnlockCodes[35, 4] = 89;
			FreeUnlockCodes[35, 5] = 56;
			FreeUnlockCodes[35, 6] = 51;
			FreeUnlockCodes[35, 7] = 88;
			FreeUnlockCodes[35, 8] = 69;
			FreeUnlockCodes[35, 9] = 55;
			FreeUnlockCodes[36, 0] = 75;
			FreeUnlockCodes[36, 1] = 50;
			FreeUnlockCodes[36, 2] = 56;
			FreeUnlockCodes[36, 3] = 90;
			FreeUnlockCodes[36, 4] = 81;
			FreeUnlockCodes[36, 5] = 57;
			FreeUnlockCodes[36, 6] = 55;
			FreeUnlockCodes[36, 7] = 87;
			FreeUnlockCodes[36, 8] = 66;
			FreeUnlockCodes[36, 9] = 54;
			FreeUnlockCodes[37, 0] = 72;
			FreeUnlockCodes[37, 1] = 54;
			FreeUnlockCodes[37, 2] = 50;
			FreeUnlockCodes[37, 3] = 76;
			FreeUnlockCodes[37, 4] = 87;
			FreeUnlockCodes[37, 5] = 51;
			FreeUnlockCodes[37, 6] = 52;
			FreeUnlockCodes[37, 7] = 84;
			FreeUnlockCodes[37, 8] = 77;
			FreeUnlockCodes[37, 9] = 57;
			FreeUnlockCodes[38, 0] = 84;
			FreeUnlockCodes[38, 1] = 55;
			FreeUnlockCodes[38, 2] = 50;
			FreeUnlockCodes[38, 3] = 74;
			FreeUnlockCodes[38, 4] = 77;
			FreeUnlockCodes[38, 5] = 56;
			FreeUnlockCodes[38, 6] = 54;
			FreeUnlockCodes[38, 7] = 88;
			FreeUnlockCodes[38, 8] = 83;
			FreeUnlockCodes[38, 9] = 53;
			FreeUnlockCodes[39, 0] = 69;
			FreeUnlockCodes[39, 1] = 56;
			FreeUnlockCodes[39, 2] = 53;
			FreeUnlockCodes[39, 3] = 68;
			FreeUnlockCodes[39, 4] = 65;
			FreeUnlockCodes[39, 5] = 55;
			FreeUnlockCodes[39, 6] = 50;
			FreeUnlockCodes[39, 7] = 81;
			FreeUnlockCodes[39, 8] = 80;
			FreeUnlockCodes[39, 9] = 51;
			//	store code
			for (int i = 0; i < UnlockCodeLength; i++) c[i] = code[i];
			// found is checked at the top of each row, so the search stops at the first matching
			// row.
			for (int i = 0; i < NumFreeUnlockCodes; i++) {
				if (found) break;
				for (int j = 0; j < UnlockCodeLength; j++) {
					// A mismatch abandons the row. found becomes true only when the last column
					// has matched as well.
					if (c[j] != FreeUnlockCodes[i, j]) break;
					if (j == UnlockCodeLength - 1) found = true;
				}
			}
			return found;
		}
		public static int NumberOfRuns = 0;
		public static bool Deluxe = false;
	}
	#endregion class Beg

	#region class Dayt

	/// <summary>
	/// Day counting from a fixed epoch in which day 1 is the first day of year 88. Two-digit years
	/// below 66 count as 100 or more, so they come after that epoch.
	/// </summary>
	public class Dayt {
		public static bool LeapYear (int yy) {
			return DateTime.IsLeapYear (yy);
		}
		/// <summary>
		/// Four-digit years become offsets from 1900: 2005 becomes 105 and 1995 becomes 95. Values
		/// up to 99 are returned unchanged.
		/// </summary>
		public static int YYMMDDToDayt_tidy_year (int yy) {
			if (yy > 99) {
				yy = yy - 1900;
			}
			return yy;
		}
		/// <summary>
		/// For example, year 89, month 1, day 1: the loop adds 365 + 1 for i = 88, LeapYear(89) is
		/// false, no months are added, and the day adds 1, giving 367. Months above 13 index past
		/// DaysInMonth and throw; days are not checked.
		/// </summary>
		public static int YYMMDDToDayt (int yy, int mm, int dd) {
			yy = YYMMDDToDayt_tidy_year (yy);
			// Years from 66 to 87 come before the epoch and all map to day 1.
			if ((yy < 88 && yy > 65)) {
				return 1;
			}
			int n = 0;
			int i = 88;
			// Moves years 00 to 65 past 99, so the loop below counts every year from 88 up to
			// them.
			if (yy < 88) yy += 100;
			// Passes the tidied year number i, not a four-digit year, to LeapYear.
			while (i < yy) {
				n = n + 365;
				if (LeapYear (i)) {
					n = n + 1;
				}
				i = i + 1;
			}
			// When the loop ends, i equals yy, so the leap day of the target year counts only from
			// March onward.
			if (LeapYear (i) && mm > 2) {
				n = n + 1;
			}
			// Adds the full lengths of the months before mm.
			for (i = 1; i < mm; i++) {
				n += DaysInMonth[i - 1];
			}
			n = n + dd;
			return n;
		}
		/// <summary>
		/// ObtainDate has to run first so that Always.YY, MM and DD hold the current values.
		/// </summary>
		public static int ThisDayt () {
			Always.ObtainDate();
			return Dayt.YYMMDDToDayt (Always.YY, Always.MM, Always.DD);
		}
		/// <summary>
		/// Passes the four-digit year of the executable's timestamp; YYMMDDToDayt_tidy_year turns
		/// it into the same scale as ThisDayt.
		/// </summary>
		public static int EXEAgeInDays () {
			int YY = Always.EXEDateTime.Year;
			int MM = Always.EXEDateTime.Month;
			int DD = Always.EXEDateTime.Day;
			int n = ThisDayt() - YYMMDDToDayt (YY, MM, DD);
			return n;
		}
		/// <summary>
		/// Month lengths for a non-leap year. YYMMDDToDayt adds the leap day separately.
		/// </summary>
		public static int[] DaysInMonth = new int [] {
			31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31
		};
		public Dayt () { }
	}
	#endregion class Dayt

	#region class HelpText

	/// <summary>
	/// Collects help text into one static list shared by every caller, so HtInit must run before
	/// any other method here.
	/// </summary>
	public class HelpText {
		/// <summary>
		/// Stays null until HtInit runs, and adding to it before then throws.
		/// </summary>
		public static List<string> HtData = null;
		/// <summary>
		/// Lines of 80 or more characters are dropped without notice.
		/// </summary>
		public static void HtTx (string s) {
			if (s.Length >= 80) return;
			HtData.Add (s);
		}
		/// <summary>
		/// Passes the list by reference so that Strings.CloseStringList can reassign it.
		/// </summary>
		public static void HtDone () {
			Strings.CloseStringList (ref HtData);
		}
		/// <summary>
		/// Puts a blank line before and after the heading. The heading is added directly, so it
		/// skips the 80-character limit.
		/// </summary>
		public static void HtHx (string s) {
			HtTx ("");
			HtData.Add (s);
			HtTx ("");
		}
		/// <summary>
		/// Adds nothing when s2 is empty. The string given to Strings.Pad includes the &lt;HL&gt;
		/// tags, so they count toward the width of 32.
		/// </summary>
		public static void HtInfo (string s1, string s2) {
			if (s2 != "")
				HtData.Add (Strings.Pad ("<HL>" + s1 + "</HL>", 'R', ' ', 32) + s2);
		}
		/// <summary>
		/// Clears and reuses an existing list rather than replacing it, so references other code
		/// holds to the list stay valid.
		/// </summary>
		public static void HtInit () {
			if (HtData != null)
				HtData.Clear ();
			else
				HtData = new List<string> ();
		}
		public static void HtLF () {
			HtTx ("");
		}
		/// <summary>
		/// Returns e unchanged if it is empty, already contains markup ('&lt;'), or has no '@';
		/// otherwise it wraps e in a mailto anchor. A null e throws.
		/// </summary>
		public static string HtSetEmail (string e) {
			if ((e == "") || (e.IndexOf ('<') >= 0) || (e.IndexOf ('@') < 0)) {
				return e;
			}
			string s = "<a href=\"mailto:" + e + "\">" + e + "</a>";
			return s;
		}
	}
	#endregion class HelpText

	/// <summary>
	/// The compiled pattern is a chain of elements. '@' plus one character is size 2. '[' or '!' is
	/// followed by a count character and then that many class characters, for a size of count + 2.
	/// '^', '$', '.' and '*' are size 1, and '*' comes before the element it repeats. Source
	/// positions run from 1 to Length, as AtEnd shows.
	/// </summary>
	public class RegExp {
		public const char ANY = '.';
		public const char BOL = '^';
		public const char CCL = '[';
		public const char CCLEND = ']';
		public const char CLOSURE = '*';
		public const char DASH = '-';
		public const char EOL = '$';
		public const char ESCAPE = '\\';
		public const char LITCHAR = '@';
		public const char NCCL = '!';
		public const char NEGATE = '^';
		/// <summary>
		/// Changes only ASCII a to z, so other letters keep their case.
		/// </summary>
		public static char ToUpper (char c) {
			if (c >= 'a' && c <= 'z') {
				return (char) ((byte) c - 32);
			}
			return c;
		}
		public static bool CmpChar (char c1, char c2, bool match_case) {
			if (match_case) {
				return c1 == c2;
			}
			return ToUpper (c1) == ToUpper (c2);
		}
		public static bool IsAlphaNum (char c) {
			if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9'))
				return true;
			return false;
		}
		/// <summary>
		/// A position is at the end only once it is past Length, so Length itself is still a valid
		/// position.
		/// </summary>
		public static bool AtEnd (string source, int index) {
			return index > source.Length;
		}
		public static bool AtEnd (myString source, int index) {
			return index > source.Length;
		}
		/// <summary>
		/// Returns the escaped character and moves i onto it, turning t into a tab. A backslash at
		/// the very end is returned as itself, and i is left unchanged.
		/// </summary>
		public static char Esc (string inS, ref int i) {
			myString source = new myString (inS);
			if (source[i] != '\\') {
				return source[i];
			}
			if (AtEnd (source, i + 1)) {
				return '\\';
			}
			i++;
			if (source[i] == 't') {
				return '\t';
			}
			return source[i];
		}
		/// <summary>
		/// Copies pattern text up to delim, resolving escapes and expanding ranges. For example,
		/// "a-d" produces "abcd": the 'a' is copied on its own step, the dash adds b, c and d, and
		/// i++ skips the copied 'd'. The range check compares only character codes, so "9-A" also
		/// adds the punctuation that lies between them. A dash that does not form a valid range is
		/// kept as a literal.
		/// </summary>
		public static string ExpandDash (char delim, string inPat, ref int i) {
			myString InPat = new myString (inPat);
			string pat = "";
			while (!AtEnd (InPat, i) && InPat[i] != delim) {
				if (InPat[i] == '\\') {
					pat = pat + Esc (InPat.Str, ref i);
				}
				else if (InPat[i] == '-') {
					if (AtEnd (InPat, i)) {
						pat = pat + '-';
					}
					else if (IsAlphaNum (InPat[i - 1])
						&& IsAlphaNum (InPat[i + 1]) && (InPat[i - 1] <= InPat[i + 1])) {
						// Starts one past the lower bound because that character was already
						// appended on the previous step.
						for (char j = (char) (InPat[i - 1] + 1);
							!(j > InPat[i + 1]); j++) {
							pat = pat + j;
						}
						i++;
					}
					else {
						pat = pat + '-';
					}
				}
				else {
					pat = pat + InPat[i];
				}
				i++;
			}
			return pat;
		}
		/// <summary>
		/// Expects i at '[' and leaves it on the closing ']' or past the end, so the caller's n++
		/// steps beyond the class. For example, "[a-c]" compiles to '[', the character with code 3,
		/// and then "abc".
		/// </summary>
		public static string ExpandCharClass (string inC, ref int i) {
			myString InPat = new myString (inC);
			string pat = "";
			// Moves i to the first character inside the class. A leading '^' turns the class into
			// a negated '!' element.
			i++;
			if (InPat[i] == '^') {
				pat = pat + '!';
				i++;
			}
			else pat = pat + '[';
			pat = pat + ' ';
			// Marks the 1-based position of the placeholder space, which is 2, so the class size
			// can be written there once it is known.
			int PatIndex = pat.Length;
			string s = ExpandDash (']', InPat.Str, ref i);
			myString Pat = new myString (pat);
			// Stores the class length as a character code, which PatSize and LocateChar later read
			// back as a number.
			Pat[PatIndex] = (char) s.Length;
			pat = Pat.ToString();
			if (AtEnd (InPat, i) || InPat[i] == ']') {
				pat += s;
			}
			else pat = "";
			return pat;
		}
		public static void InsertClosure (ref string pat, int cpos) {
			pat = pat.Insert (cpos - 1, CLOSURE.ToString());
		}
		/// <summary>
		/// Returns the length of the element at n, so callers can step to the next element. A class
		/// counts its count character plus its class characters.
		/// </summary>
		public static int PatSize (string inPat, int n) {
			myString Pat = new myString (inPat);
			switch (Pat[n]) {
				case LITCHAR:
					return 2;
				case NCCL:
				case CCL:
					return Pat[n + 1] + 2;
				case BOL:
				case EOL:
				case ANY:
				case CLOSURE:
					return 1;
			}
			return 2;
		}
		/// <summary>
		/// offset points at the count character, and the scan runs from offset + count down to
		/// offset + 1. For example, "[", the character with code 3, "abc" checks 'c', then 'b',
		/// then 'a'.
		/// </summary>
		public static bool LocateChar (char c, string InPat, int offset, bool match_case) {
			myString Pat = new myString (InPat);
			// Adds the count character to offset as a number, which gives the position of the last
			// class character.
			int j = offset + Pat[offset];
			while (j > offset) {
				if (CmpChar (c, Pat[j], match_case)) return true;
				j--;
			}
			return false;
		}
		/// <summary>
		/// Tries one element at src_ptr and moves src_ptr forward by the width of the match.
		/// </summary>
		public static bool MatchOne (string inSource, ref int src_ptr, string InPat, int pat_ptr, bool match_case) {
			myString InSource = new myString (inSource);
			myString Pat = new myString (InPat);
			// -1 means no match, 0 means a zero-width match (BOL or EOL), and 1 means one
			// character was consumed.
			int yMatch = -1;
			if (AtEnd (InSource, src_ptr)) {
				if (Pat[pat_ptr] == EOL) yMatch = 0;
			}
			else {
				// An unknown element in the compiled pattern throws, with a message built from
				// RegExpRes.Error_RE_MO.
				if (Array.IndexOf (new char[] { LITCHAR, BOL, EOL, ANY, CCL, NCCL, CLOSURE }, Pat[pat_ptr]) < 0)
					throw new Exception (string.Format (RegExpRes.Error_RE_MO, pat_ptr, Pat[pat_ptr], "\r\n", Pat));
				switch (Pat[pat_ptr]) {
					case LITCHAR:
						if (CmpChar (InSource[src_ptr], Pat[pat_ptr + 1], match_case)) 
							yMatch = 1;
						break;
					case BOL:
						// BOL matches only at the first position of the source.
						if (src_ptr == 1) yMatch = 0;
						break;
					case ANY:
						if (!AtEnd (InSource, src_ptr)) yMatch = 1;
						break;
					case EOL:
						if (AtEnd (InSource, src_ptr)) yMatch = 0;
						break;
					case CCL:
						if (LocateChar (InSource[src_ptr], Pat.Str, 
							pat_ptr + 1, match_case))
							yMatch = 1;
						break;
					case NCCL:
						if (!AtEnd (InSource, src_ptr) && !LocateChar (InSource[src_ptr],
							 Pat.Str, pat_ptr + 1, match_case))
							yMatch = 1;
						break;
				}
			}
			// A zero-width match leaves src_ptr where it is, but still counts as a success.
			bool MatchOne = yMatch >= 0;
			if (MatchOne) src_ptr = src_ptr + yMatch;
			return MatchOne;
		}
		/// <summary>
		/// Returns the 1-based position just after the match, or 0 on failure. Any successful match
		/// is at least 1, so 0 always means no match.
		/// </summary>
		public static int MatchPat (string inSource, int src_ptr, string InPat, int pat_ptr, bool match_case) {
			myString InSource = new myString (inSource);
			myString Pat = new myString (InPat);
			while (!AtEnd (Pat, pat_ptr)) {
				// A closure jumps past '*' to the element it repeats. If that element were
				// zero-width, ss would never advance in the greedy loop below; MakePattern refuses
				// to build such a closure.
				if (Pat[pat_ptr] == CLOSURE) {
					pat_ptr = pat_ptr + PatSize (Pat.Str, pat_ptr);
					// Greedily consumes as many repeats as possible, starting from the current
					// position.
					int ss = src_ptr;
					int ps = 0;
					while (!AtEnd (InSource, ss) &&
						MatchOne (InSource.Str, ref ss, Pat.Str, pat_ptr, match_case)) {
					}
					// Backs off one character at a time, down to zero repeats, until the rest of
					// the pattern matches. The closure then ends this call, because the recursion
					// has already matched the rest.
					while (ss >= src_ptr) {
						ps = MatchPat (InSource.Str, ss, Pat.Str, pat_ptr + PatSize (Pat.Str, pat_ptr), match_case);
						if (ps > 0) {
							break;
						}
						ss--;
					}
					// If no amount of backing off lets the rest match, ps stays 0, which reports
					// failure.
					src_ptr = ps;
					break;
				}
				// On a mismatch at any element, 0 reports failure for this starting position.
				if (!MatchOne (InSource.Str, ref src_ptr, Pat.Str, pat_ptr, match_case)) {
					src_ptr = 0;
					break;
				}
				pat_ptr = pat_ptr + PatSize (Pat.Str, pat_ptr);
			}
			return src_ptr;
		}
		/// <summary>
		/// Compiles from position 1.
		/// </summary>
		public static string MakePattern (string pat) {
			return MakePattern (pat, 1);
		}
		public static string MakePattern (string inPat, int start) {
			myString InPat = new myString (inPat);
			myString Pat = new myString ();
			int n = start;
			// Holds the 1-based start of the most recently emitted element, which is the one a
			// following '*' repeats; it stays 0 until an element is emitted.
			int lastpat = 0;
			while (!AtEnd (InPat, n)) {
				if (InPat[n] == ANY) {
					lastpat = Pat.Length + 1;
					Pat.Str = Pat.Str + ANY;
				}
				else if (InPat[n] == BOL && n == start) {
					// '^' means start of line only at the starting position; anywhere else it
					// falls through as a literal.
					lastpat = Pat.Length + 1;
					Pat.Str = Pat.Str + BOL;
				}
				else if (InPat[n] == EOL && AtEnd (InPat, n + 1)) {
					// '$' means end of line only as the last character; anywhere else it becomes a
					// literal.
					lastpat = Pat.Length + 1;
					Pat.Str = Pat.Str + EOL;
				}
				else if (InPat[n] == CCL) {
					// ExpandCharClass moves n past the class, and the n++ below then steps past
					// its closing ']'.
					lastpat = Pat.Length + 1;
					Pat.Str = Pat + ExpandCharClass (InPat.Str, ref n);
				}
				else if (InPat[n] == CLOSURE && n > start) {
					// A '*' at the starting position is not handled here; it falls through to the
					// literal branch and becomes "@*".
					int ps = lastpat;
					lastpat = Pat.Length + 1;
					// Refuses a closure with no element before it, or one that follows BOL, EOL or
					// another closure.
					if (ps < 1 || Pat[ps] == BOL || Pat[ps] == EOL || Pat[ps] == CLOSURE) {
						Pat.Str = "";
						return Pat.Str;
					}
					string s = Pat.Str;
					InsertClosure (ref s, ps);
					Pat.Str = s;
				}
				else {
					// Every other character, including one that is escaped, becomes a
					// two-character literal element.
					lastpat = Pat.Length + 1;
					Pat.Str = Pat.Str + '@' + Esc (InPat.Str, ref n);
				}
				n++;
			}
			return Pat.Str;
		}
		/// <summary>
		/// The pattern must already be compiled by MakePattern. This overload matches case exactly.
		/// </summary>
		public static int FindPattern (string pat, string source, ref int len) {
			return FindPattern (pat, source, ref len, true);
		}
		public static int FindPattern (string pat, string source, ref int len, bool match_case) {
			return FindPattern (pat, source, ref len, match_case, 1);
		}
		/// <summary>
		/// Tries each start position from start onward and returns the first one where MatchPat
		/// succeeds, or 0 if there is none. len receives the match length, which is 0 for a
		/// zero-width match.
		/// </summary>
		public static int FindPattern (string inPat, string inSource, ref int len, bool match_case, int start) {
			myString InSource = new myString (inSource);
			myString InPat = new myString (inPat);
			int n = start;
			int pos = 0;
			while (!AtEnd (InSource, n)) {
				len = MatchPat (InSource.Str, n, InPat.Str, 1, match_case);
				if (len != 0) {
					// MatchPat returned the position after the match, so subtracting n gives the
					// matched length.
					len = len - n;
					pos = n;
					return pos;
				}
				n++;
			}
			return pos;
		}
		public static int FindLastPattern (string pat, string source, ref int len) {
			return FindLastPattern (pat, source, ref len, true);
		}
		public static int FindLastPattern (string pat, string source, ref int len, bool match_case) {
			return FindLastPattern (pat, source, ref len, match_case, 1);
		}
		public static int FindLastPattern (string inPat, string inSource, ref int len, bool match_case, int start) {
			myString InSource = new myString (inSource);
			myString InPat = new myString (inPat);
			int sta = 0;
			int ret;
			int tpos = 0;
			int tlen = 0;
			int maxlen = InSource.Length;
			// Each pass searches again from one position further on. The loop stops as soon as a
			// search finds nothing, because no later start position can match either.
			do {
				ret = FindPattern (InPat.Str, InSource.Str, ref sta, match_case, start);
				if (ret != 0) {
					tpos = ret;
					tlen = sta;
				}
				start++;
			} while (!(ret == 0 || start > maxlen));
			len = tlen;
			return tpos;
		}
	}

}
