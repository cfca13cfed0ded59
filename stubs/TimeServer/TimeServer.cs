// Stand-in for the game's time server: every HTTP GET on 127.0.0.1 gets the Unix time in seconds plus Offset.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class TimeServer
{
	public static long Offset;
	static string url;

	public static string Start()
	{
		if (url != null)
			return url;
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
		new Thread(() =>
		{
			while (true)
				using (TcpClient client = listener.AcceptTcpClient())
					try { Answer(client.GetStream()); } catch (Exception) { }
		}) { IsBackground = true }.Start();
		return url;
	}

	static void Answer(NetworkStream stream)
	{
		var buffer = new byte[4096];
		string head = string.Empty;
		int n;
		while (!head.Contains("\r\n\r\n") && (n = stream.Read(buffer, 0, buffer.Length)) > 0)
			head += Encoding.ASCII.GetString(buffer, 0, n);
		string body = (DateTimeOffset.UtcNow.ToUnixTimeSeconds() + Interlocked.Read(ref Offset)).ToString();
		byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
		stream.Write(reply, 0, reply.Length);
	}
}
