using System;
using System.Collections.Generic;

namespace Mireto.DP.Core.Infrastructure
{
	// very simple implementation of StringBuilder
    // of the "limited but better than nothing" variety
    public class myString
    {
        public List<Char> Items = new List<Char>();

        public myString(String inStr)
        {
            // Copies the characters, so later changes to Items do not touch inStr.
            Items.AddRange(inStr);
        }

        public myString()
        {
        }

        public String Str
        {
            // Builds a fresh string from Items on every read, so repeated reads in a loop copy the
            // whole buffer each time.
            get
            {
                Char[] c = new Char[Items.Count];
                Items.CopyTo(c);
                return new String(c);
            }
            set
            {
                Items.Clear();
                Items.AddRange(value);
            }
        }

        public int Length
        {
            get { return Items.Count; }
            set
            {
                if (value > Items.Count)
                {
                    while (Items.Count < value) Items.Add('\0');
                }
                else if (value < Items.Count)
                {
                    while (Items.Count > value) Items.RemoveAt(Items.Count - 1);
                }
            }
        }

        public char this[int _index]
        {
            get
            {
                // what has C# got against a 1-based index?
                if (_index < 1 || _index > Items.Count)
                {
                    throw new ArgumentOutOfRangeException("index", "ArgumentOutOfRange_Index");
                }
                return Items[_index - 1];
            }
            set
            {
                if (_index < 1 || _index > Items.Count)
                {
                    throw new ArgumentOutOfRangeException("index", "ArgumentOutOfRange_Index");
                }
                Items[_index - 1] = value;
            }
        }

        public override String ToString()
        {
            return Str;
        }

        /// <summary>
        /// These operators compare by text, so a null myString operand throws on .Str instead of
        /// comparing as null.
        /// </summary>
        public static bool operator ==(string x, myString y)
        {
            return x == y.Str;
        }

        public static bool operator !=(string x, myString y)
        {
            return x != y.Str;
        }        

        public static bool operator ==(myString x, string y)
        {
            return x.Str == y;
        }

        public static bool operator !=(myString x, String y)
        {
            return x.Str != y;
        }

        public static bool operator ==(myString x, myString y)
        {
            return x.Str == y.Str;
        }

        public static bool operator !=(myString x, myString y)
        {
            return x.Str != y.Str;
        }

        /// <summary>
        /// Equals a String by text; any other object, including another myString, falls back to
        /// reference equality, unlike the == operators.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj is String) return Str == (string)obj;
            else return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Items is a List, so this hashes the list's type name: every instance gets the same
            // hash code, and equal strings always hash equal.
            return Items.ToString().GetHashCode();
        }

        /// <summary>
        /// Locates the first occurence of the character in the string
        /// </summary>
        /// <param name="value">The character to locate</param>
        /// <returns>The 1-based index position of the character, or 0 if not found</returns>
        public int IndexOf(char value)
        {
            // String.IndexOf returns -1 when not found, so adding 1 yields 0 for "not found" and
            // 1-based positions otherwise.
            return Str.IndexOf(value) + 1;
        }

        /// <summary>
        /// Locates the <b>first</b> occurence of the search string
        /// </summary>
        /// <param name="value">The <see cref="myString">myString</see>
        /// object to search for</param>
        /// <returns>The 1-based index position searchstring, or 0 if the search string was not found</returns>
        public int IndexOf(myString value)
        {
            return IndexOf(value.Str);
        }

        /// <summary>
        /// Locates the <b>first</b> occurence of the search string
        /// </summary>
        /// <param name="value">The string to search for</param>
        /// <returns>The 1-based index position searchstring, or 0 if the search string was not found</returns>
        public int IndexOf(string value)
        {
            return Str.IndexOf(value) + 1;
        }

        /// <summary>
        /// Returns a new string in which a specified number of characters is deleted
        /// </summary>
        /// <param name="startIndex">The 1-based index position at which to begin
        /// deleting characters</param>
        /// <param name="count">The number of characters to delete</param>
        public string Remove(int startIndex, int count)
        {
            // Shifts to 0-based, so Remove(1, 2) on "abcd" returns "cd"; the result is a new
            // string and Items is unchanged.
            return Str.Remove(startIndex - 1, count);
        }

        /// <summary>
        /// Inserts a search string into a target string at a specified position
        /// </summary>
        /// <param name="startIndex">The 0-based position to insert the search string</param>
        /// <param name="value">The string to insert</param>
        /// <returns>A new string that is equivalent to the current string
        /// with the search string inserted at position indicated</returns>
        public String Insert(int startIndex, string value)
        {
            // Unlike the other members, startIndex here is 0-based and goes straight to
            // String.Insert: Insert(1, "x") on "ab" gives "axb".
            return Str.Insert(startIndex, value);
        }

        public bool Contains(myString str)
        {
            return Contains(str.Str);
        }


        private bool Contains(string str)
        {
            return Str.Contains(str);
        }
    }
}
