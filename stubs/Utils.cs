// Stand-in for the GeneXus runtime's string, date and logging utilities called by src/.
using System;
using System.Globalization;
using GeneXus.Application;
namespace GeneXus.Utils {
	public static class StringUtil
	{
		public static string Str( decimal value ,
										  int length ,
										  int decimals )
		{
			return Math.Round(value, decimals).ToString("F" + decimals, CultureInfo.InvariantCulture).PadLeft(length);
		}

		public static string Trim( string s )
		{
			return s.Trim();
		}

		public static string Space( int n )
		{
			return new string(' ', n);
		}

		public static string Chr( int n )
		{
			return ((char)n).ToString();
		}

		// Trailing blanks do not count, as between fixed-length character values.
		public static int StrCmp( string a ,
										  string b )
		{
			return string.CompareOrdinal(a.TrimEnd(' '), b.TrimEnd(' '));
		}
	}

	public static class DateTimeUtil
	{
		public static DateTime DAdd( DateTime date ,
											  int days )
		{
			return date.AddDays(days);
		}

		/// <summary>
		/// Gives this machine's date and ignores both arguments, unlike GeneXus, which reads the
		/// date from the data store's server.
		/// </summary>
		public static DateTime ServerDate( IGxContext context ,
													  string dataStore )
		{
			return DateTime.Today;
		}
	}

	public static class GXUtil
	{
		public static void SaveToEventLog( string source ,
													  Exception e )
		{
			Console.Error.WriteLine(source + ": " + e);
		}
	}
}
