/*
 * Two compiled regexes for HTML tags. TagRegex captures an optional "/" as End and the tag name as
 * Tag.
 */
using System.Text.RegularExpressions;

namespace Mireto.DP.Core.Infrastructure
{
	public class HtmlDelimiter
	{
		public HtmlDelimiter(){}

		/// <summary>
		/// Because ".*" is greedy, "&lt;b&gt;x&lt;/b&gt;" matches as one span with Tag "b".
		/// </summary>
		public static readonly Regex TagRegex = new Regex(@"<( )*(?<End>/?)(?<Tag>\w+).*>", RegexOptions.Compiled);
		public static readonly Regex NextTagRegex= new Regex(@"( )*/\w+.*>.*", RegexOptions.Compiled);
	}
}
