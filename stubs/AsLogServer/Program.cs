// Stand-in for the controller's log server, a device that is not rebuilt here. It listens on
// 127.0.0.1 and sends the newline-delimited XML reports that AsLogTcpClient reads: each line of
// standard input, "LEVEL TASK MESSAGE...", becomes one report; a line that starts with '<' is sent
// as it is. While nothing is pending it sends an empty report once a second, since the client
// takes 2 s of silence for a dead connection.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;

int port = args.Length > 0 ? int.Parse(args[0]) : 15622;
BlockingCollection<string> pending = new BlockingCollection<string>();
new Thread(() =>
{
	string line;
	while ((line = Console.ReadLine()) != null)
		pending.Add(Report(line));
}) { IsBackground = true }.Start();

TcpListener listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.Error.WriteLine("Listening on 127.0.0.1:" + port);
while (true)
{
	// One client at a time; the next is accepted when this one goes.
	using TcpClient client = listener.AcceptTcpClient();
	Console.Error.WriteLine("Client connected");
	StreamWriter writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
	try
	{
		while (true)
			writer.WriteLine(pending.TryTake(out string report, 1000) ? report : "<logReport/>");
	}
	catch (IOException)
	{
		Console.Error.WriteLine("Client gone");
	}
}

static string Report(string line)
{
	if (line.StartsWith("<"))
		return line;
	string[] parts = line.Split(' ', 3);
	DateTimeOffset now = DateTimeOffset.UtcNow;
	return "<logReport><logItem><log>Controller</log><date>" + now.ToUnixTimeSeconds() + "</date><millis>" + now.Millisecond
		+ "</millis><level>" + SecurityElement.Escape(parts[0]) + "</level><taskName>" + SecurityElement.Escape(parts.Length > 1 ? parts[1] : "")
		+ "</taskName><message>" + SecurityElement.Escape(parts.Length > 2 ? parts[2] : "") + "</message></logItem></logReport>";
}
