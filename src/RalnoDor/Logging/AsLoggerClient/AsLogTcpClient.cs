/*
 * Connects to a log server over TCP on a worker thread, reads newline-terminated XML reports, and
 * turns each logItem into a log4net event. Each event is logged under the logger name carried in
 * the item, so the configured appenders show it. start creates the thread that runs runClient.
 * runClient raises Connected, then polls the stream until the public stop flag is set or 2 seconds
 * pass without a line. On a timeout it raises Timeout; the finally block then closes the socket
 * and raises Disconnected on every exit. parseMessage loads one line as a document and passes each
 * logItem to ParseLogItem.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Xml;
using System.Threading;
using log4net.Core;

namespace RalnoDor.Logging.AsLoggerClient
{
    class AsLogTcpClient
    {
        /// <summary>
        /// Status messages from this class are logged under the AsLoggerClient type name.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(AsLoggerClient));

        /// <summary>
        /// Element names of the report format: a logReport root holding logItem elements, each with
        /// log, date, millis, level, taskName and message children.
        /// </summary>
        public const string LOG_REPORT_TAG = "logReport";
        public const string LOG_ITEM_TAG = "logItem";
        public const string LOG_TAG = "log";
        public const string TIMESTAMP_TAG = "date";
        public const string TIMESTAMPMILLIS_TAG = "millis";
        public const string LEVEL_TAG = "level";
        public const string TASKNAME_TAG = "taskName";
        public const string MESSAGE_TAG = "message";

        /// <summary>
        /// Milliseconds without a received line after which runClient gives up the connection.
        /// </summary>
        private static readonly int TIMEOUT = 2000;

        private TcpClient tcpClient;
        /// <summary>
        /// Set at connect time and after each line is read; the loop compares it with the current
        /// time.
        /// </summary>
        private DateTime lastPacketTimeStamp;

        private Thread clientThread;
        /// <summary>
        /// Checked by runClient's loop about every 10 ms and by the form's reconnect loop; setting
        /// it true ends both.
        /// </summary>
        public bool stop;

        public string serverAddress { get; set; }
        public int serverPort { get; set; }

        /// <summary>
        /// All three events are raised on the client thread, so handlers that touch controls must
        /// marshal to the UI thread.
        /// </summary>
        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event EventHandler Timeout;

        /// <summary>
        /// Each call creates and starts a new worker thread, so a reconnect can call it again.
        /// </summary>
        public void start()
        {
            log.Info("Connecting to server " + this.serverAddress + ":" + this.serverPort);
            clientThread = new Thread(runClient);
            clientThread.Name = "LogClientThread";
            clientThread.Start();
        }

        public void runClient()
        {
            try
            {
                lastPacketTimeStamp = DateTime.Now;
                // The constructor connects synchronously. If it fails, the general catch logs the
                // error and finally raises Disconnected, but Timeout is not raised.
                tcpClient = new TcpClient(serverAddress, serverPort);
                NetworkStream stream = tcpClient.GetStream();
                StreamReader reader = new StreamReader(stream);
                // Set once a line has been read; the reader may then hold lines that the stream
                // no longer reports as available.
                String message = null;

                log.Info("Connected to server " + this.serverAddress + ":" + this.serverPort);
                if (Connected != null)
                    Connected(this, EventArgs.Empty);
                while (!stop)
                {
                    // Example: a line read at t=0 and none since means that at t=2005 ms the
                    // elapsed 2005 exceeds 2000 and the loop throws. The server must send lines
                    // more often than every 2 seconds to keep the connection.
                    if (DateTime.Now.Subtract(lastPacketTimeStamp).TotalMilliseconds > TIMEOUT)
                    {
                        throw new OperationCanceledException("Timeout detected");
                    }

                    // Polling DataAvailable keeps the loop from blocking, so the stop flag and
                    // timeout are checked every 10 ms. Peek, asked only after a line has been
                    // read, finds lines already in the reader's buffer. ReadLine can still block
                    // once a partial line arrives.
                    if (stream.DataAvailable || (message != null && reader.Peek() >= 0))
                    {
                        // ReadLine returns null at end of stream, which parseMessage skips.
                        message = reader.ReadLine();
                        lastPacketTimeStamp = DateTime.Now;
                        try
                        {
                            parseMessage(message);
                        }
                        catch (XmlException e)
                        {
                            // Only XmlException is caught here. A missing element or a non-numeric
                            // time throws another exception, which reaches the outer catch and
                            // ends the connection.
                            log.Error("Invalid message received " + e.Message);
                        }
                    }
                    Thread.Sleep(10);
                }
            }
            catch (OperationCanceledException)
            {
                // The only path that raises Timeout, which the form answers by reconnecting.
                log.Info("Timeout detected, attempting to reconnect");
                if (Timeout != null)
                    Timeout(this, EventArgs.Empty);
            }
            catch (Exception e)
            {
                // Failed connects, malformed log items and socket errors end here without Timeout.
                log.Info("Disconnected from server due to an error " + e.Message);
            }
            finally
            {
                // Null only if this instance never created a connection.
                if (tcpClient != null)
                    tcpClient.Close();

                log.Info("Disconnected from server");
                // Raised on every exit path, including stop, timeout and errors. The form clears
                // its connected flag here.
                if (Disconnected != null)
                    Disconnected(this, EventArgs.Empty);
            }
        }

        private void parseMessage(String message)
        {
            if (message == null)
                return;

            XmlDocument doc = new XmlDocument();
            // With no resolver, no external DTDs or entities are fetched while loading.
            doc.XmlResolver = null;
            // Each line must hold one complete XML document; a report spread over several lines
            // fails to load.
            doc.Load(new StringReader(message));
            // If the root is not logReport, SelectSingleNode returns null and the chained call
            // throws NullReferenceException.
            XmlNodeList logItems = doc.SelectSingleNode(LOG_REPORT_TAG).SelectNodes(LOG_ITEM_TAG);
            foreach (XmlNode logItemNode in logItems)
            {
                ParseLogItem(logItemNode);
            }
        }

        private static void ParseLogItem(XmlNode logItemNode)
        {
            // All six child elements are required; a missing one yields null, and its InnerText
            // access throws.
            XmlNode logElement = logItemNode.SelectSingleNode(LOG_TAG);
            XmlNode timestampElement = logItemNode.SelectSingleNode(TIMESTAMP_TAG);
            XmlNode timestampMillisElement = logItemNode.SelectSingleNode(TIMESTAMPMILLIS_TAG);
            XmlNode levelElement = logItemNode.SelectSingleNode(LEVEL_TAG);
            XmlNode messageElement = logItemNode.SelectSingleNode(MESSAGE_TAG);
            XmlNode taskNameElement = logItemNode.SelectSingleNode(TASKNAME_TAG);

            String loggerName = logElement.InnerText;
            String timestamp = timestampElement.InnerText;
            String timestampMillis = timestampMillisElement.InnerText;
            String level = levelElement.InnerText;
            String message = messageElement.InnerText;
            String taskName = taskNameElement.InnerText;

            LoggingEventData loggingEventData = new LoggingEventData();

            loggingEventData.LoggerName = loggerName;

            // Seconds are counted from the epoch, and millis is added on top as the part within
            // the second. For example, date 60 and millis 250 give one minute and 250 ms past the
            // epoch. The kind is unspecified, so no time-zone conversion happens.
            DateTime dateTime = new DateTime(1970, 1, 1);
            dateTime = dateTime.AddSeconds(System.Int64.Parse(timestamp));
            loggingEventData.TimeStamp = dateTime.AddMilliseconds(System.Int64.Parse(timestampMillis));

            // The " :: " joint is what GridViewAppender later splits on to fill its task and
            // message columns.
            loggingEventData.Message = taskName + " :: " + message;
            loggingEventData.Domain = AppDomain.CurrentDomain.FriendlyName ;
            // Location and thread name describe this client thread, not the sender.
            loggingEventData.LocationInfo = new LocationInfo(typeof(AsLoggerClient));
            loggingEventData.ThreadName = Thread.CurrentThread.Name;

            // Matching is exact and case-sensitive; any other text, including lowercase names, is
            // logged as Error.
            if (level == "DEBUG")
                loggingEventData.Level = Level.Debug;
            else if (level == "INFO")
                loggingEventData.Level = Level.Info;
            else if (level == "WARN")
                loggingEventData.Level = Level.Warn;
            else if (level == "ERROR")
                loggingEventData.Level = Level.Error;
            else if (level == "FATAL")
                loggingEventData.Level = Level.Fatal;
            else
                loggingEventData.Level = Level.Error;

            LoggingEvent loggingEvent = new LoggingEvent(loggingEventData);
            // The logger is named after the sender's log element, so log4net settings by logger
            // name apply to the replayed events.
            log4net.LogManager.GetLogger(loggerName).Logger.Log(loggingEvent);
        }
    }
}
