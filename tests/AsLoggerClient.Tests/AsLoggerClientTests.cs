/*
 * Tests that drive the AsLoggerClient form through its named controls and check what lands in its
 * grid, its rich text box and the log file. The constructor shows a fresh form, and Dispose
 * disconnects it if needed, closes it and stops every listener that Connect made. For connection
 * tests, Connect binds a TcpListener on a free port, types that address and port into the form,
 * clicks Connect and accepts the client's socket. Send then writes newline-terminated logReport
 * XML to that socket. Test parallelization is off for the assembly, so no two tests run against
 * the one log file at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using log4net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalnoDor.Logging.AsLoggerClient.Tests
{
	/// <summary>
	/// Drives the form as Program creates it, through its own controls; a TcpListener on
	/// 127.0.0.1 plays the controller's log server.
	/// </summary>
	public class AsLoggerClientTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new class instance for each test, so each test gets its own form.
		/// </summary>
		private readonly AsLoggerClient form = new AsLoggerClient();
		/// <summary>
		/// Filled by Connect and stopped in Dispose; some tests reuse servers[0] so the client
		/// comes back to the same port.
		/// </summary>
		private readonly List<TcpListener> servers = new List<TcpListener>();
		/// <summary>
		/// Lines logged here show up as "Controller" in the text box, like lines taken from a
		/// report.
		/// </summary>
		private static readonly ILog controller = LogManager.GetLogger("Controller");

		public AsLoggerClientTests()
		{
			form.Show();
		}

		/// <summary>
		/// A connected client is ended first, so that no client thread still logs into the next
		/// test's controls.
		/// </summary>
		public void Dispose()
		{
			// ClosingWhileConnectedRaisesNothing closes the form itself, and closing a shown form
			// disposes it.
			if (!form.IsDisposed)
			{
				// The button reads "Disconnect" only while a client is connected.
				if (ConnectButton.Text == "Disconnect")
					Disconnect();
				form.Close();
			}
			servers.ForEach(s => s.Stop());
		}

		/// <summary>
		/// Finds only direct children of the form by name; a missing name gives null.
		/// </summary>
		private T Get<T>(string name) where T : Control
		{
			return (T)form.Controls[name];
		}

		private Button ConnectButton { get { return Get<Button>("connectButton"); } }
		private RichTextBox Box { get { return Get<RichTextBox>("logOutputTextBox"); } }
		/// <summary>
		/// Leaves out the grid's placeholder row for new entries.
		/// </summary>
		private DataGridViewRow[] Rows { get { return Get<DataGridView>("logOutputGridView").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToArray(); } }

		private static string[] Cells(DataGridViewRow row)
		{
			// Trimmed so that any padding in the cell text does not affect comparisons.
			return row.Cells.Cast<DataGridViewCell>().Select(c => ((string)c.Value).Trim()).ToArray();
		}

		/// <summary>
		/// Pumps the form's message loop until done holds, for 10 s at most.
		/// </summary>
		private static void WaitFor(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!done())
			{
				// Fails the test once the 10 s deadline has passed.
				Assert.True(DateTime.Now < end, "timed out");
				// The test runs on the form's thread, so without this, work the client thread
				// hands to the form would never run.
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		private static string LogFile()
		{
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AsLoggerClient", "logfile.txt");
			// FileShare.ReadWrite lets the file open even while a writer still holds it.
			using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				return reader.ReadToEnd();
		}

		private static TcpClient Accept(TcpListener server)
		{
			// Accepting asynchronously lets WaitFor keep pumping messages, so the form can handle
			// the Connect click that makes the connection.
			Task<TcpClient> accepted = server.AcceptTcpClientAsync();
			WaitFor(() => accepted.IsCompleted);
			return accepted.Result;
		}

		/// <summary>
		/// Types the address and a listener's port, presses Connect and accepts the client.
		/// </summary>
		private TcpClient Connect(string address, TcpListener server = null)
		{
			if (server == null)
			{
				server = new TcpListener(IPAddress.Parse(address), 0);
				server.Start();
				servers.Add(server);
			}
			Get<ComboBox>("serverIpAddress").Text = address;
			Get<TextBox>("serverPortNumber").Text = ((IPEndPoint)server.LocalEndpoint).Port.ToString();
			ConnectButton.PerformClick();
			TcpClient peer = Accept(server);
			WaitFor(() => ConnectButton.Text == "Disconnect");
			return peer;
		}

		private static void Send(TcpClient peer, string line)
		{
			// The newline ends one report line for the client.
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(line + "\n");
			peer.GetStream().Write(bytes, 0, bytes.Length);
		}

		private static string Report(params string[] items)
		{
			return "<logReport>" + string.Concat(items) + "</logReport>";
		}

		private static string Item(int date, int millis, string level, string task, string message)
		{
			// date is in seconds since the epoch. For example, Item(61, 5, …) shows as "1970-01-01
			// 00:01:01,005".
			return "<logItem><log>Controller</log><date>" + date + "</date><millis>" + millis + "</millis><level>" + level
				+ "</level><taskName>" + task + "</taskName><message>" + message + "</message></logItem>";
		}

		private void Disconnect()
		{
			ConnectButton.PerformClick();
			WaitFor(() => ConnectButton.Text == "Connect");
		}

		[Fact]
		public void StartShowsTheFirstStateAndLogsToTextBoxAndFile()
		{
			Assert.Equal("127.0.0.1", Get<ComboBox>("serverIpAddress").SelectedItem);
			Assert.Equal("15622", Get<TextBox>("serverPortNumber").Text);
			Assert.All(new[] { "infoCheckBox", "debugCheckBox", "errorCheckBox", "fatalCheckBox" }, name => Assert.True(Get<CheckBox>(name).Checked));
			Assert.Equal(new[] { "Time Stamp", "Level", "Task", "Message" }, Get<DataGridView>("logOutputGridView").Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));

			TextBox port = Get<TextBox>("serverPortNumber");
			port.Focus();
			controller.Info("Main :: started");

			// The text box names the logger, but the file line does not.
			Assert.Contains("INFO  Controller - Main :: started", Box.Text);
			Assert.Contains("INFO  - Main :: started", LogFile());
			// A logged line leaves the keyboard focus where the user put it.
			Assert.True(port.Focused);
		}

		[Fact]
		public void UncheckedLevelIsLeftOutWhileWarnAlwaysShows()
		{
			Get<CheckBox>("debugCheckBox").Checked = false;
			controller.Debug("Main :: hidden");
			controller.Warn("Main :: shown");
			Get<CheckBox>("debugCheckBox").Checked = true;
			controller.Debug("Main :: back");

			// "hidden" is dropped while Debug is unchecked, and Warn has no checkbox of its own.
			Assert.Equal(new[] { "shown", "back" }, Rows.Select(r => Cells(r)[3]));
			Assert.DoesNotContain("hidden", Box.Text);
			Assert.Contains("Main :: back", Box.Text);
		}

		[Fact]
		public void ClearEmptiesGridAndTextBox()
		{
			controller.Info("Main :: to clear");
			Assert.Single(Rows);

			// Clears through the grid's context menu, just as a user would.
			Get<DataGridView>("logOutputGridView").ContextMenuStrip.Items["clearToolStripMenuItem"].PerformClick();

			Assert.Empty(Rows);
			Assert.Equal("", Box.Text);
		}

		[Fact]
		public void AppendersTakeLinesFromAnotherThreadAndClearLogEmptiesTheirControls()
		{
			// The window's thread takes no messages until the other thread's call has returned: a
			// logging thread that waited for it would hold the appenders' lock against it.
			Thread thread = new Thread(() => controller.Error("Main :: to clear"));
			thread.Start();
			// The join result is checked only after WaitFor, so a hung thread still fails the test
			// without blocking it.
			bool returned = thread.Join(2000);
			WaitFor(() => Rows.Length == 1 && Box.Text.Contains("to clear"));
			Assert.True(returned);

			RichTextAppender.ClearLog();
			GridViewAppender.ClearLog();

			Assert.Empty(Rows);
			Assert.Equal("", Box.Text);
		}

		[Fact]
		public void EachRowKeepsItsOwnColourAndTimeStamp()
		{
			controller.Debug("Main :: debug");
			controller.Warn("Main :: warn");
			controller.Error("Main :: error");

			// In order: Debug is gray, Warn orange and Error red.
			Assert.Equal(new[] { Color.Gray, Color.Orange, Color.Red }, Rows.Select(r => r.DefaultCellStyle.ForeColor));
			Assert.All(Rows, r => Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), Cells(r)[0]));
			// A time stamp cell that takes the first row's selection shows empty.
			Assert.All(Rows.Skip(1), r => Assert.False(r.Cells[0].Selected));
		}

		[Fact]
		public void ConnectShowsEveryItemOfEachReport()
		{
			TcpClient peer = Connect("127.0.0.1");

			// Two report lines in one write; nothing follows them.
			Send(peer, Report(Item(60, 250, "WARN", "StretchRod", "rod stretched"), Item(61, 5, "BOGUS", "Main", "odd level"))
				+ "\n" + Report(Item(62, 0, "INFO", "Main", "cycle done")));

			WaitFor(() => Rows.Length == 3);
			// Date 60 with millis 250 gives one minute past the epoch plus 250 ms.
			Assert.Equal(new[] { "1970-01-01 00:01:00,250", "WARN", "StretchRod", "rod stretched" }, Cells(Rows[0]));
			// A level the client does not know, BOGUS here, is shown as ERROR.
			Assert.Equal(new[] { "1970-01-01 00:01:01,005", "ERROR", "Main", "odd level" }, Cells(Rows[1]));
			Assert.Contains("1970-01-01 00:01:00,250 WARN  Controller - StretchRod :: rod stretched", Box.Text);
			// The file may be written after the controls, so the test waits for it.
			WaitFor(() => LogFile().Contains("1970-01-01 00:01:01,005 ERROR - Main :: odd level"));
		}

		[Fact]
		public void MalformedReportIsLoggedAndTheConnectionStays()
		{
			TcpClient peer = Connect("127.0.0.1");

			// An unclosed report that cannot be parsed.
			Send(peer, "<logReport><logItem>");
			WaitFor(() => Box.Text.Contains("Invalid message received"));
			Send(peer, Report(Item(60, 0, "INFO", "Main", "still here")));

			WaitFor(() => Rows.Length == 1);
			Assert.Equal("Disconnect", ConnectButton.Text);
		}

		[Fact]
		public void DisconnectClosesTheSocket()
		{
			TcpClient peer = Connect("127.0.0.1");

			Disconnect();

			// If the socket stayed open, Read would throw after 5 s instead of hanging; a closed
			// socket makes Read return 0.
			peer.ReceiveTimeout = 5000;
			Assert.Equal(0, peer.GetStream().Read(new byte[1], 0, 1));
		}

		[Fact]
		public void OnlyIpv4AddressesEnterTheHistoryOnce()
		{
			Connect("127.0.0.2");
			Disconnect();
			Connect("127.0.0.2", servers[0]);
			Disconnect();
			Get<ComboBox>("serverIpAddress").Text = "localhost";
			ConnectButton.PerformClick();
			// "localhost" fails to connect; waiting until the disconnect line comes last makes
			// sure the attempt is over.
			WaitFor(() => Box.Text.Contains("due to an error") && Box.Text.TrimEnd().EndsWith("Disconnected from server"));

			Assert.Equal(new object[] { "127.0.0.1", "127.0.0.2" }, Get<ComboBox>("serverIpAddress").Items.Cast<object>());
		}

		[Fact]
		public void SilentServerIsReconnectedWithoutAClick()
		{
			Connect("127.0.0.1");

			// Nothing is sent for over 2 s, so the client times out and connects again by itself.
			TcpClient second = Accept(servers[0]);
			Send(second, Report(Item(60, 0, "INFO", "Main", "back again")));

			WaitFor(() => Rows.Length == 1);
			Assert.Contains("Timeout detected, attempting to reconnect", Box.Text);
			WaitFor(() => ConnectButton.Text == "Disconnect");
		}

		[Fact]
		public void ClosingWhileConnectedRaisesNothing()
		{
			Connect("127.0.0.1");
			// The form's own Disconnected handler runs first: if it throws, this one is never reached.
			bool reached = false;
			// Reads the private client field to subscribe to its Disconnected event.
			object client = typeof(AsLoggerClient).GetField("client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
			client.GetType().GetEvent("Disconnected").AddEventHandler(client, new EventHandler((sender, e) => reached = true));

			form.Close();

			// Times out if the form's own handler threw, since this handler would then never run.
			WaitFor(() => reached);
		}
	}
}
