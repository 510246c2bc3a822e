// Stand-in for UnityScript.Lang (UnityScript.Lang.dll): the builtins compiled UnityScript code calls.
using System;
using System.Globalization;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's `.length` on arrays and strings.</summary>
	public static class Extensions
	{
		public static int get_length(Array a)
		{
			return a.Length;
		}

		public static int get_length(string s)
		{
			return s.Length;
		}
	}

	public static class UnityBuiltins
	{
		/// <summary>UnityScript's parseInt: the whole string as an integer (throws on bad text).</summary>
		public static int parseInt(string value)
		{
			return int.Parse(value, CultureInfo.InvariantCulture);
		}
	}
}
