/*
 * Fixed-length byte buffers of 30 and 31 bytes that convert implicitly into each other. A buffer
 * is filled from a string either as UTF-8 or, when isNormalString is false, by Base64 decoding
 * with UTF-8 as the fallback. It can be read back as Base64 or UTF-8.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Mireto.DP.Ide.Protection.EditionControlSystem.UserTypes
	{
  	public abstract class BaseByteArray
  		{
  		public byte[] Arr;

  		public int Length { get; protected set; }

  	    protected BaseByteArray (string str, bool isNormalString, int length)
				: this(length)
  	    	{
  		    if(isNormalString)
  		    	{
  		    	// Encodes exactly Length characters of str.
  		    	Encoding.UTF8.GetBytes(str, 0, Length, Arr, 0);
  		    	}
  		    else
  		    	{
  		    	try
  		    	    {
					var bytes = Convert.FromBase64String(str);
				    Array.Copy(bytes, 0, Arr, 0, Length);
  		    	    }
  		    	catch
  		    	    {
  		    	  		// Used when decoding fails or yields fewer than Length bytes.
  		    	  		Encoding.UTF8.GetBytes(str, 0 , Length, Arr, 0);
  		    	     }
  		    	}
  		    }

  	    protected BaseByteArray(int length)
  	    	{
  	    	Length = length;
  	    	Arr = new byte[Length];
  	    	}

  		public override string ToString()
  			{
  			// Unused trailing bytes stay zero, and ToNormalString returns them as null characters.
  			return Convert.ToBase64String(Arr);
  			}

  	    public string ToNormalString()
  	    	{
  	    	return Encoding.UTF8.GetString(Arr);
  	    	}
  		}

	public class ByteArray30: BaseByteArray
		{
		public ByteArray30(string str, bool isNormalString)
			: base(str, isNormalString, 30) { }

		public ByteArray30() : base(30) {}

		public static implicit operator ByteArray31 (ByteArray30 val)
			{
			var arr = new ByteArray31();
			// The 30 bytes fill indices 0 to 29; index 30 stays zero.
			val.Arr.CopyTo(arr.Arr, 0);
			return arr;
			}
		}
	public class ByteArray31 : BaseByteArray
		{
		public ByteArray31(string str, bool isNormalString)
			: base(str, isNormalString, 31) { }

		public ByteArray31() : base(31) {}

		public static implicit operator ByteArray30(ByteArray31 val)
			{
			var arr = new ByteArray30();
			// Copies only the first 30 bytes, dropping the last.
			Array.Copy(val.Arr, arr.Arr, arr.Arr.Length);
			return arr;
			}
		}
	}
