/*
 * A window that connects to a log server and shows the received entries. The constructor
 * configures log4net from an inline XML string with three appenders: a rolling file in the user's
 * application-data folder, a rich-text appender and a grid appender. It then hands the controls to
 * those appenders. The Connect button creates an AsLogTcpClient and subscribes to its events. The
 * connected flag, set and cleared by those events on client threads, drives the button label, the
 * connect-or-stop choice and the reconnect loop. A timeout starts reconnect on its own thread,
 * which restarts the same client. The level check boxes set static switches on both display
 * appenders.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;
using RalnoDor.Logging.AsLoggerClient;
using log4net;

namespace RalnoDor.Logging.AsLoggerClient
{
    public partial class AsLoggerClient : Form
    {
        /// <summary>
        /// Replaced on each connect; reconnect and stop requests act on whichever instance is
        /// current.
        /// </summary>
        private AsLogTcpClient client;
        /// <summary>
        /// Written only by client_Connected and client_Disconnected on client threads, and read by
        /// the button handler and reconnect.
        /// </summary>
        private bool connected;
        private static readonly ILog log = log4net.LogManager.GetLogger(typeof(AsLoggerClient));

        public AsLoggerClient()
        {
            InitializeComponent();

            // Created if missing, because the rolling file appender writes logfile.txt into this
            // folder.
            String logfileFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AsLoggerClient");
            if (!Directory.Exists(logfileFolder))
                Directory.CreateDirectory(logfileFolder);

            // The file appender starts a fresh file each run because appendToFile is false. It
            // rolls by size and keeps up to 10 backups.
            String config = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
            config += "<log4net>";
            config += "<appender name=\"RollingLogFileAppender\" type=\"log4net.Appender.RollingFileAppender\">";
            config += "<file value=\"" + logfileFolder + "\\logfile.txt\" />";
            config += "<appendToFile value=\"false\" />";
            config += "   <rollingStyle value=\"Size\" />";
            config += "   <maxSizeRollBackups value=\"10\" />";
            config += "   <layout type=\"log4net.Layout.PatternLayout\">";
            config += "     <conversionPattern value=\"%date %-5level - %message%newline\" />";
            config += "   </layout>";
            config += " </appender>";

            // Appenders are named by full type name, so renaming these classes or their namespace
            // requires changing these strings.
            config += " <appender name=\"RichTextAppender\" type=\"RalnoDor.Logging.AsLoggerClient.RichTextAppender\">";
            config += "   <layout type=\"log4net.Layout.PatternLayout\">";
            config += "     <header value=\"[Header]&#13;&#10;\" />";
            config += "     <footer value=\"[Footer]&#13;&#10;\" />";
            config += "     <conversionPattern value=\"%date %-5level %logger - %message%newline\" />";
            config += "   </layout>";
            config += " </appender>";

            config += " <appender name=\"GridViewAppender\" type=\"RalnoDor.Logging.AsLoggerClient.GridViewAppender\">";
            config += "   <layout type=\"log4net.Layout.PatternLayout\">";
            config += "     <header value=\"[Header]&#13;&#10;\" />";
            config += "     <footer value=\"[Footer]&#13;&#10;\" />";
            // The "::" separators let GridViewAppender split each line into columns, with the
            // logger in the third field.
            config += "     <conversionPattern value=\"%date::%-5level::%logger::%message%newline\" />";
            config += "   </layout>";
            config += " </appender>";

            config += " <root>";
            // The root at level ALL sends every event to all three appenders.
            config += "   <level value=\"ALL\" />";
            config += "   <appender-ref ref=\"RollingLogFileAppender\" />";
            config += "   <appender-ref ref=\"RichTextAppender\" />";
            config += "   <appender-ref ref=\"GridViewAppender\" />";
            config += " </root>";
            config += "</log4net>";

            // Must run before SetRichTextBox and SetGridView, which search the appender instances
            // this call creates.
            log4net.Config.XmlConfigurator.Configure(new MemoryStream(Encoding.UTF8.GetBytes(config)));

            RichTextAppender.SetRichTextBox(logOutputTextBox);
            GridViewAppender.SetGridView(logOutputGridView);

            // Gives the task column its own context menu, apart from the grid-wide Clear menu.
            TaskName.ContextMenuStrip = tasksMenuStrip;
        }

        private void connectToServer(String serverAddress, int serverPort)
        {
            // A new client per connect. An earlier instance keeps its subscriptions, so its late
            // events still update the flag and the button.
            client = new AsLogTcpClient();
            client.serverAddress = serverAddress;
            client.serverPort = serverPort;
            client.Connected += new EventHandler(client_Connected);
            client.Disconnected += new EventHandler(client_Disconnected);
            client.Timeout += new EventHandler(client_Timeout);

            // Returns at once. The connection is made on the client thread, and the label changes
            // only when Connected fires.
            client.start();
        }

        /// <summary>
        /// Raised on the client thread. reconnect runs on a thread of its own, so neither the
        /// window nor the ending client thread waits for it.
        /// </summary>
        void client_Timeout(object sender, EventArgs e)
        {
            new Thread(reconnect).Start();
        }

        /// <summary>
        /// This waits for the old connection to end, then calls start() in 2.5-second steps until
        /// a connection is up again or a stop is requested.
        /// </summary>
        void reconnect()
        {
            // client_Disconnected clears the flag once the old connection has ended.
            while (connected)
                Thread.Sleep(10);
            // Each pass starts a new client thread on the same client, then waits 2.5 seconds for
            // Connected to set the flag. A failed attempt ends with Disconnected, so connected
            // stays false and the loop tries again. A Disconnect click or closing the window sets
            // stop and ends the loop.
            while (!connected && !this.client.stop)
            {
                this.client.start();
                Thread.Sleep(2500);
            }

        }

        void client_Disconnected(object sender, EventArgs e)
        {
            // Cleared first so that reconnect's wait for the old connection can finish.
            this.connected = false;
            if (connectButton.InvokeRequired)
            {
                setTextCallback d = new setTextCallback(setConnectButtonText);
                // Invoke throws once the window is closed; the text is then dropped.
                try { connectButton.Invoke(d, new object[] { "Connect" }); }
                catch (Exception) { }
            }
            else
                setConnectButtonText("Connect");
        }

        /// <summary>
        /// Matches setConnectButtonText so Invoke can pass the label text to the UI thread.
        /// </summary>
        private delegate void setTextCallback(String text);

        private void setConnectButtonText(String text)
        {
            this.connectButton.Text = text;
        }

        void client_Connected(object sender, EventArgs e)
        {
            this.connected = true;

            // Invoke blocks the client thread until the UI thread has set the label.
            if (connectButton.InvokeRequired)
            {
                setTextCallback d = new setTextCallback(setConnectButtonText);
                // Invoke throws once the window is closed; the text is then dropped.
                try { connectButton.Invoke(d, new object[] { "Disconnect" }); }
                catch (Exception) { }
            }
            else
                setConnectButtonText("Disconnect");
        }


        private void connectButton_Click(object sender, EventArgs e)
        {
            // The same button connects or stops, depending on the flag.
            if (!this.connected)
            {
                String ipAddress = this.serverIpAddress.Text;
                // Port text that is not a number makes Convert.ToInt32 throw before any connection
                // is attempted.
                int port = Convert.ToInt32(this.serverPortNumber.Text);
                connectToServer(ipAddress, port);

                Regex ip = new Regex(@"\b(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                Match mIP = ip.Match(serverIpAddress.Text);

                while (mIP.Success)
                {
                    if (!this.serverIpAddress.Items.Contains(this.serverIpAddress.Text))
                        this.serverIpAddress.Items.Add(this.serverIpAddress.Text);

                    mIP = mIP.NextMatch();
                }


            }
            else
            {
                // The client thread sees the flag within about 10 ms, closes the socket and raises
                // Disconnected, which resets the label.
                this.client.stop = true;
            }
        }

        private void AsLoggerClient_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.client != null)
            {
                // Ends a running connection and any reconnect loop when the window closes.
                this.client.stop = true;
            }
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.logOutputTextBox.Text = "";
            // Clears both views, since every entry goes to both the text box and the grid.
            this.logOutputGridView.Rows.Clear();
        }

        private void AsLoggerClient_Load(object sender, EventArgs e)
        {
            // Starts with the local address selected.
            this.serverIpAddress.Items.Add("127.0.0.1");
            this.serverIpAddress.SelectedIndex = 0;
        }

        private void infoCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The flags are static, so they apply to every instance of each appender type. Warn
            // has no box, so the grid appender always shows warnings.
            RichTextAppender.InfoEnabled = infoCheckBox.Checked;
            GridViewAppender.InfoEnabled = infoCheckBox.Checked;
        }

        private void debugCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RichTextAppender.DebugEnabled = debugCheckBox.Checked;
            GridViewAppender.DebugEnabled = debugCheckBox.Checked;
        }

        private void errorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RichTextAppender.ErrorEnabled = errorCheckBox.Checked;
            GridViewAppender.ErrorEnabled = errorCheckBox.Checked;
        }

        private void fatalCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RichTextAppender.FatalEnabled = fatalCheckBox.Checked;
            GridViewAppender.FatalEnabled = fatalCheckBox.Checked;
        }
    }
}
