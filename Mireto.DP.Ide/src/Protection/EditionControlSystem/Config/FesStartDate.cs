/*
 * Stores a date in XML as an encoded text node and decodes it on every read. The date is formatted
 * as yyyyMMdd and each digit is swapped for a letter from m_codes. The result is wrapped in fixed
 * prefix and suffix markers, and decoding undoes these steps in reverse. A null raw value means no
 * date. Any malformed raw value reads back as DateTime.MinValue rather than null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Mireto.DP.Ide.Protection.EditionControlSystem.Config
{
	[Serializable]
	public class FesStartDate
		{
		const string DATE_FORMAT = "yyyyMMdd";
		const string BEFORE_STRING = "dpapp.example MTRW";
		const string AFTER_STRING = "SSH 01";

		/// <summary>
		/// Digit-to-letter table. m_invertedCodes is its reverse, so each letter must stay unique
		/// or ToDictionary throws.
		/// </summary>
		readonly Dictionary<char, char> m_codes;
		readonly Dictionary<char, char> m_invertedCodes;


		[XmlText]
		public string DateRaw
			{
			get; set;
			}

		/// <summary>
		/// Decoded on each get and re-encoded on each set; only the calendar day survives a round
		/// trip.
		/// </summary>
		[XmlIgnore]
		public DateTime? Date
			{
			get { return DecryptDate(DateRaw); }
			set { DateRaw = EncryptDate(value); }
			}

		public FesStartDate ()
			{
			m_codes = new Dictionary<char, char>
				{
					{ '0', 'T' },
					{ '1', 'N' },
					{ '2', 'S' },
					{ '3', 'H' },
					{ '4', 'R' },
					{ '5', 'D' },
					{ '6', 'L' },
					{ '7', 'C' },
					{ '8', 'M' },
					{ '9', 'W' }
				};

			m_invertedCodes = m_codes.ToDictionary(item => item.Value, item => item.Key);
			}

		DateTime? DecryptDate (string dateRaw)
			{
			try
				{
				if (dateRaw == null) return null;

				if(dateRaw.StartsWith(BEFORE_STRING))
					{
					dateRaw = dateRaw.Remove(0, BEFORE_STRING.Length);
					}
				else
					{
					// A wrong marker yields MinValue, which callers see as a stored but very old
					// date rather than an absent one.
					return DateTime.MinValue;
					}
				if(dateRaw.EndsWith(AFTER_STRING))
					{
					dateRaw = dateRaw.Remove(dateRaw.Length - AFTER_STRING.Length);
					}
				else
					{
					return DateTime.MinValue;
					}

				var dateBuilder = new StringBuilder(dateRaw.Length);
				foreach (var s in dateRaw)
					{
					// Any character outside the table ends decoding with MinValue.
					if (!m_invertedCodes.ContainsKey(s)) return DateTime.MinValue;
					
					dateBuilder.Append(m_invertedCodes[s]);
					}
				dateRaw = dateBuilder.ToString();
				var date = DateTime.ParseExact(dateRaw, DATE_FORMAT, new DateTimeFormatInfo());
				return date;
				}
				catch
					{
					return DateTime.MinValue;
					}
			}

		string EncryptDate(DateTime? date)
			{
			if (date == null) return null;

			// Eight digits become eight letters between the markers.
			var s = date.Value.ToString(DATE_FORMAT);
			var builder = new StringBuilder(s.Length);

			foreach (var c in s)
				{
				builder.Append(m_codes[c]);
				}

			return BEFORE_STRING + builder + AFTER_STRING;
			}
		}
	}
