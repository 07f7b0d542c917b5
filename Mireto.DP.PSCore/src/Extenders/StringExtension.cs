using System;

namespace Mireto.DP.PSCore.Extenders
{
    public static class StringExtension
    {
        /// <summary>
        /// True when the text is an absolute http, https or ftp address rather than a file path.
        /// </summary>
        public static bool IsLink(this string text)
        {
            Uri uri;
            return !string.IsNullOrEmpty(text)
                && Uri.TryCreate(text.Trim(), UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFtp);
        }
    }
}
