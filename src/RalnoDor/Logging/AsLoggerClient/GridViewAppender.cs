using System;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using log4net;
using log4net.Core;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace RalnoDor.Logging.AsLoggerClient
{
    /// <summary>
    /// Appender that appends log messages to a DataGridView control.
    /// </summary>
    public class GridViewAppender : AppenderSkeleton
    {
        /// <summary>
        /// Matches AppendText so that BeginInvoke can marshal both the text and the level to the UI
        /// thread.
        /// </summary>
        private delegate void AppendTextCallback(string text, Level level);

        /// <summary>
        /// The grid to append to
        /// </summary>
        public DataGridView Grid { get; set; }

        /// <summary>
        /// These switches are static and shared by all instances. Warn has no switch, so Warn
        /// entries are always shown.
        /// </summary>
        public static bool InfoEnabled { get; set; }
        public static bool DebugEnabled { get; set; }
        public static bool ErrorEnabled { get; set; }
        public static bool FatalEnabled { get; set; }

        /// <summary>
        /// Each new instance resets the shared filters to enabled, so a log4net reconfiguration
        /// undoes any checkbox choices.
        /// </summary>
        public GridViewAppender()
            : base()
        {
            InfoEnabled = true;
            DebugEnabled = true;
            ErrorEnabled = true;
            FatalEnabled = true;
        }

        /// <summary>
        /// Appends the text to the display
        /// </summary>
        /// <param name="loggingEvent"></param>
        override protected void Append(LoggingEvent loggingEvent)
        {
            // The invariant culture keeps the formatted date text the same on any locale.
            StringWriter writer = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            Layout.Format(writer, loggingEvent);

            AddText(writer.ToString(), loggingEvent.Level);
        }

        /// <summary>
        /// Adds the specified text to the display.  Handles cross-threaded
        /// access to the grid.
        /// </summary>
        /// <param name="text"></param>
        private void AddText(string text, Level level)
        {
            // Levels other than these four are never filtered out.
            if (level == Level.Info)
            {
                if (!InfoEnabled)
                    return;
            }
            else if (level == Level.Debug)
            {
                if (!DebugEnabled)
                    return;
            }
            else if (level == Level.Error)
            {
                if (!ErrorEnabled)
                    return;
            }
            else if (level == Level.Fatal)
            {
                if (!FatalEnabled)
                    return;
            }


            // Appends come from the network thread, so grid access is marshalled to the UI thread.
            // BeginInvoke does not wait for it, so the appender's lock is never held while the UI
            // thread waits for that lock.
            if (Grid.InvokeRequired)
            {
                AppendTextCallback d = new AppendTextCallback(AppendText);
                // BeginInvoke can throw while the form is closing or after the grid is disposed.
                // Those errors are dropped so logging never throws.
                try
                {
                    Grid.BeginInvoke(d, new object[] { text, level });
                }
                catch (Exception)
                {

                }                
            }
            else
            {
                AppendText(text, level);
            }
        }

        /// <summary>
        /// Performs actual work of appending log message to display
        /// </summary>
        /// <param name="text"></param>
        private void AppendText(string text, Level level)
        {
            try
            {
                // A row made from the grid's own columns has cells and a style of its own, so it
                // takes neither the colour nor the selection of another row.
                DataGridViewRow newRow = new DataGridViewRow();
                newRow.CreateCells(Grid);
                // With the pattern "date::level::logger::task :: message", a network item splits
                // into five parts. Index 2 is the logger, which is replaced by the task at index
                // 3, and index 4 is the message, which keeps any "::" of its own. A local line
                // splits into only three parts, with no message cell.
                String[] values = text.Split(new String[] { "::" }, 5, StringSplitOptions.None);

                newRow.Cells[0].Value = values[0];
                newRow.Cells[1].Value = values[1];
                newRow.Cells[2].Value = values[2];

                if (values.Length > 3)
                {
                    newRow.Cells[2].Value = values[3];
                    newRow.Cells[3].Value = values[4];
                }

                if (level == Level.Debug)
                    newRow.DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
                else if (level == Level.Info)
                    newRow.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                else if (level == Level.Warn)
                    newRow.DefaultCellStyle.ForeColor = System.Drawing.Color.Orange;
                else if (level == Level.Error)
                    newRow.DefaultCellStyle.ForeColor = System.Drawing.Color.Red;
                else if (level == Level.Fatal)
                    newRow.DefaultCellStyle.ForeColor = System.Drawing.Color.Violet;
                else
                    newRow.DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;

                Grid.Rows.Add(newRow);
                // Scrolls so the newest row stays in view.
                Grid.FirstDisplayedScrollingRowIndex = Grid.Rows[Grid.Rows.Count - 1].Index;
                // The short sleep slows bursts of appends on the UI thread.
                Thread.Sleep(5);
            }
            catch (Exception)
            {

            }            
        }

        /// <summary>
        /// Clears the rows being displayed
        /// </summary>
        public void Clear()
        {
            Grid.Rows.Clear();
        }

        /// <summary>
        /// Clears the rows being displayed
        /// </summary>
        public static void ClearLog()
        {
            // loop through the hierarchical appenders
            foreach (IAppender a in GetAppenders())
            {
                // see if the appender is of a certain type
                if (a is GridViewAppender)
                {
                    // clear the contents of that grid
                    ((GridViewAppender)a).Clear();
                }
            }
        }

        /// <summary>
        /// Sets the GridView to which this appender will append
        /// </summary>
        /// <param name="tb"></param>
        public static void SetGridView(DataGridView tb)
        {
            // loop through the hierarchical appenders
            foreach (IAppender a in GetAppenders())
            {
                // see if the appender is of a certain type
                if (a is GridViewAppender)
                {
                    // set its grid value
                    ((GridViewAppender)a).Grid = tb;
                }
            }
        }

        /// <summary>
        /// Gets a list of all appenders, including those attached to loggers
        /// </summary>
        /// <returns></returns>
        private static IAppender[] GetAppenders()
        {
            // create an array list to hold the list
            ArrayList list = new ArrayList();

            // loop through all the appenders at the root level and add them
            list.AddRange(((Hierarchy)LogManager.GetRepository()).Root.Appenders);

            // loop through all the non-root loggers
            foreach (log4net.ILog log in LogManager.GetCurrentLoggers())
            {
                // add those appenders
                list.AddRange(((Logger)log.Logger).Appenders);
            }

            // return an array of all the found appenders
            return (IAppender[])list.ToArray(typeof(IAppender));
        }
    }
}
