/*
 * Shows log4net events in a Windows Forms RichTextBox and colors each entry by its level. Append
 * formats an event with the configured Layout. AddText then filters it through the static
 * per-level switches and marshals it to the UI thread. AppendText colors the new span and scrolls
 * to the end. The static ClearLog and SetRichTextBox act on every RichTextAppender in the
 * repository, and SetRichTextBox must run before events arrive, since AddText reads Box without a
 * null check.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;

namespace RalnoDor.Logging.AsLoggerClient
{
	public class RichTextAppender : AppenderSkeleton
	{
		private delegate void AppendTextCallback(String text, Level level);

		public RichTextBox Box { get; set; }

		/// <summary>
		/// These switches are static, so they apply to every RichTextAppender at once, and levels
		/// other than Info, Debug, Error and Fatal, such as Warn, are never filtered.
		/// </summary>
		public static bool InfoEnabled { get; set; }

		public static bool DebugEnabled { get; set; }

		public static bool ErrorEnabled { get; set; }

		public static bool FatalEnabled { get; set; }

		/// <summary>
		/// Each new instance turns all four static switches back on and replaces any earlier
		/// setting.
		/// </summary>
		public RichTextAppender()
		{
			RichTextAppender.InfoEnabled = true;
			RichTextAppender.DebugEnabled = true;
			RichTextAppender.ErrorEnabled = true;
			RichTextAppender.FatalEnabled = true;
		}

		protected override void Append(LoggingEvent loggingEvent)
		{
			StringWriter sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
			this.Layout.Format(sw, loggingEvent);
			this.AddText(sw.ToString(), loggingEvent.Level);
		}

		private void AddText(String text, Level level)
		{
			if (level == Level.Info) { if (!InfoEnabled) return; }
			else if (level == Level.Debug) { if (!DebugEnabled) return; }
			else if (level == Level.Error) { if (!ErrorEnabled) return; }
			else if (level == Level.Fatal) { if (!FatalEnabled) return; }

			// BeginInvoke hands the text to the UI thread without waiting for it, so a logging
			// thread never holds the appender's lock while the UI thread waits for that lock. If the
			// window is closing, BeginInvoke throws and the message is dropped.
			if (Box.InvokeRequired)
			{
				AppendTextCallback c = new AppendTextCallback(this.AppendText);
				try { Box.BeginInvoke(c, new object[] { text, level }); }
				catch (Exception) { }
			}
			else
				this.AppendText(text, level);
		}

		private void AppendText(String text, Level level)
		{
			try
			{
				// The text is appended first and then selected from the old length to the new one,
				// so only this entry gets the color: an old length of 40 plus a 12-character line
				// selects 40 to 52.
				Int32 startIndex = Box.TextLength;
				Box.AppendText(text);
				Int32 endIndex = Box.TextLength;
				Box.Select(startIndex, endIndex - startIndex);

				if (level == Level.Debug)
					Box.SelectionColor = Color.Gray;
				else if (level == Level.Info)
					Box.SelectionColor = Color.Black;
				else if (level == Level.Warn)
					Box.SelectionColor = Color.Orange;
				else if (level == Level.Error)
					Box.SelectionColor = Color.Red;
				else if (level == Level.Fatal)
					Box.SelectionColor = Color.Violet;
				else
					Box.SelectionColor = Color.Gray;

				// Collapsing the selection at the end scrolls the newest entry into view and
				// leaves no text highlighted.
				Box.SelectionStart = Box.TextLength;
				Box.ScrollToCaret();
				Box.Select(Box.TextLength, 0);
				Box.SelectionLength = 0;
				System.Threading.Thread.Sleep(5);
			}
			catch (Exception) { }
		}

		public void Clear()
		{
			Box.Clear();
		}

		public static void ClearLog()
		{
			foreach (IAppender appender in RichTextAppender.GetAppenders())
			{
				if (appender is RichTextAppender)
					((RichTextAppender)appender).Clear();
			}
		}

		public static void SetRichTextBox(RichTextBox tb)
		{
			foreach (IAppender appender in RichTextAppender.GetAppenders())
			{
				if (appender is RichTextAppender)
					((RichTextAppender)appender).Box = tb;
			}
		}

		/// <summary>
		/// Gathers appenders from the root and from each current logger, so an appender attached to
		/// several of them is returned more than once.
		/// </summary>
		private static IAppender[] GetAppenders()
		{
			ArrayList appenders = new ArrayList();

			appenders.AddRange(((Hierarchy)log4net.LogManager.GetRepository()).Root.Appenders);

			foreach (log4net.ILog logger in log4net.LogManager.GetCurrentLoggers())
				appenders.AddRange(((Logger)logger.Logger).Appenders);

			return (IAppender[])appenders.ToArray(typeof(IAppender));
		}
	}
}
