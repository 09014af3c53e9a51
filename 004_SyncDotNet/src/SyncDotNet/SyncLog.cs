/*
 * The HTML log of one sync run: a heading, then one section per wallet/target link separated by
 * <hr>, one line per event ending in <br>. Warnings and errors are marked, and counted so that
 * the run's result can be worked out.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace SyncDotNet
{
    internal sealed class SyncLog
    {
        private readonly StringBuilder body = new StringBuilder();

        internal Int32 Warnings { get; private set; }
        internal Int32 Errors { get; private set; }

        internal void Heading(String text)
        {
            this.body.Append("<b>").Append(WebUtility.HtmlEncode(text)).Append("</b><br>\r\n");
        }

        internal void Info(String text)
        {
            this.body.Append(WebUtility.HtmlEncode(text)).Append("<br>\r\n");
        }

        internal void Warning(String text)
        {
            ++this.Warnings;
            this.body.Append("<font color=\"#c08000\">Warning: ").Append(WebUtility.HtmlEncode(text)).Append("</font><br>\r\n");
        }

        internal void Error(String text)
        {
            ++this.Errors;
            this.body.Append("<font color=\"#c00000\">Error: ").Append(WebUtility.HtmlEncode(text)).Append("</font><br>\r\n");
        }

        internal void Separator()
        {
            this.body.Append("<hr>\r\n");
        }

        /// <summary>
        /// Writes the log to path, replacing the previous run's log.
        /// </summary>
        internal void Save(String path, DateTime startedUtc)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            StringBuilder page = new StringBuilder();
            page.Append("<html><head><meta charset=\"utf-8\"><title>Sync Log</title></head><body>\r\n");
            page.Append("<b>Sync started ").Append(startedUtc.ToLocalTime().ToString("G", CultureInfo.CurrentCulture)).Append("</b><br>\r\n<hr>\r\n");
            page.Append(this.body);
            page.Append("</body></html>\r\n");
            File.WriteAllText(path, page.ToString(), new UTF8Encoding(false));
        }
    }
}
