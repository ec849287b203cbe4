// Stand-in for the game's stats endpoint https://stats.example/archery/android/log: a local HTTP proxy that answers for that host itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Threading;

/// <summary>
/// StatServer's proxy setting (SaveManager.debugProxyAddress = "host:port") points here. It accepts
/// "CONNECT stats.example:443", speaks TLS itself with a certificate made for this run (a fresh CA and
/// a leaf for stats.example), reads the POST of {"log":"..."}, records the line and answers 200.
/// Nothing is forwarded: other hosts get 403. The CA is trusted only in a process started with
/// SSL_CERT_FILE and STATS_TRUST_FILE naming the same file: Start writes there the system CAs plus
/// this run's CA (.NET reads that file when it first checks a certificate). See TrustProblem.
/// </summary>
public static partial class StatsEndpoint
{
	const string Host = "stats.example";
	const string LogPath = "/archery/android/log";
	const string TrustFileVariable = "STATS_TRUST_FILE";
	// First line of a trust file written here; no other file is overwritten.
	const string TrustFileMarker = "# Trust bundle written by the stats.example stand-in (StatsEndpoint) for one run.";

	static readonly object gate = new object();
	static readonly List<string> lines = new List<string>();
	static X509Certificate2 serverCert, caCert;
	static string address;

	/// <summary>Starts the endpoint (once) and returns "127.0.0.1:port", the value for SaveManager.debugProxyAddress.</summary>
	public static string Start()
	{
		lock (gate)
		{
			if (address != null)
				return address;
			MakeCertificates();
			WriteTrustFile();
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			address = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
			// Own threads, not the thread pool: the game blocks pool threads while it waits for us.
			new Thread(() => { while (true) { TcpClient c = listener.AcceptTcpClient(); new Thread(() => Serve(c)) { IsBackground = true }.Start(); } }) { IsBackground = true }.Start();
			Console.WriteLine("StatsEndpoint: listening on " + address + " for https://" + Host + LogPath);
			return address;
		}
	}

	/// <summary>Waits (wall-clock: the game posts on worker threads) for a recorded line that matches; null after timeoutMs.</summary>
	public static string WaitForLine(Predicate<string> match, int timeoutMs = 5000)
	{
		DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
		lock (gate)
		{
			while (true)
			{
				string found = lines.Find(match);
				int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
				if (found != null || left <= 0)
					return found;
				Monitor.Wait(gate, left);
			}
		}
	}

	/// <summary>Null when this process trusts the run's certificate; else what is wrong.</summary>
	public static string TrustProblem { get; private set; } = "StatsEndpoint not started";

	/// <summary>Adds this run's CA to the trust file (processes of one run may share it: under a lock file).</summary>
	static void WriteTrustFile()
	{
		string path = Environment.GetEnvironmentVariable(TrustFileVariable);
		try
		{
			if (string.IsNullOrEmpty(path))
				throw new InvalidOperationException(TrustFileVariable + " is not set");
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			using (LockFile(path + ".lock"))
			{
				const string system = "/etc/ssl/certs/ca-certificates.crt";
				string text = File.Exists(path) ? File.ReadAllText(path) : TrustFileMarker + "\n" + (File.Exists(system) ? File.ReadAllText(system) + "\n" : "");
				if (!text.StartsWith(TrustFileMarker, StringComparison.Ordinal))
					throw new InvalidOperationException("refusing to write " + path + " (not a trust file written by StatsEndpoint)");
				string pem = caCert.ExportCertificatePem();
				string tmp = path + ".tmp" + Environment.ProcessId;
				File.WriteAllText(tmp, text.Contains(pem) ? text : text + "# stats.example stand-in CA, made for this run\n" + pem + "\n");
				File.Move(tmp, path, true);
			}
			TrustProblem = Environment.GetEnvironmentVariable("SSL_CERT_FILE") == path ? null : "SSL_CERT_FILE is not " + path;
		}
		catch (Exception e)
		{
			TrustProblem = e.Message;
		}
		if (TrustProblem != null)
			Console.WriteLine("StatsEndpoint: " + TrustProblem + ": this run's certificate is not trusted in this process, the game's posts fail TLS validation");
	}

	static FileStream LockFile(string path)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(20);
		while (true)
		{
			try { return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
			catch (IOException) when (DateTime.UtcNow < end) { Thread.Sleep(20); }
		}
	}

	static void MakeCertificates()
	{
		DateTimeOffset now = DateTimeOffset.UtcNow;
		using (ECDsa caKey = ECDsa.Create(ECCurve.NamedCurves.nistP256))
		using (ECDsa leafKey = ECDsa.Create(ECCurve.NamedCurves.nistP256))
		{
			var caReq = new CertificateRequest("CN=stats.example stand-in CA " + Guid.NewGuid().ToString("N").Substring(0, 8), caKey, HashAlgorithmName.SHA256);
			caReq.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, true, 0, true));
			caReq.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
			caReq.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(caReq.PublicKey, false));
			using (X509Certificate2 ca = caReq.CreateSelfSigned(now.AddMinutes(-5), now.AddDays(2)))
			{
				var leafReq = new CertificateRequest("CN=" + Host, leafKey, HashAlgorithmName.SHA256);
				var san = new SubjectAlternativeNameBuilder();
				san.AddDnsName(Host);
				leafReq.CertificateExtensions.Add(san.Build());
				leafReq.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
				leafReq.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromCertificate(ca, true, false));
				byte[] serial = RandomNumberGenerator.GetBytes(16);
				serial[0] &= 0x7f;
				using (X509Certificate2 leaf = leafReq.Create(ca, now.AddMinutes(-5), now.AddDays(1), serial).CopyWithPrivateKey(leafKey))
				{
					// A PKCS#12 round trip gives a certificate whose key SslStream can use everywhere.
					serverCert = X509CertificateLoader.LoadPkcs12(leaf.Export(X509ContentType.Pkcs12), null);
				}
				caCert = X509CertificateLoader.LoadCertificate(ca.RawData);
			}
		}
	}

	static void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				NetworkStream net = client.GetStream();
				net.ReadTimeout = net.WriteTimeout = 10000;
				string[] request = ReadHead(net, out _);
				if (request[0] != "CONNECT" || !string.Equals(request[1], Host + ":443", StringComparison.OrdinalIgnoreCase))
				{
					// Nothing leaves this machine.
					Console.WriteLine("StatsEndpoint: refused " + string.Join(" ", request));
					Write(net, "403 Forbidden", "only CONNECT " + Host + ":443 is served here");
					return;
				}
				Send(net, "HTTP/1.1 200 Connection established\r\n\r\n");
				using (var tls = new SslStream(net, false))
				{
					tls.AuthenticateAsServer(serverCert);
					ServeHttps(tls);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("StatsEndpoint: connection ended: " + e.GetType().Name + ": " + e.Message);
			}
		}
	}

	/// <summary>One request per tunnel: the answer says Connection: close.</summary>
	static void ServeHttps(Stream s)
	{
		string[] request = ReadHead(s, out Dictionary<string, string> headers);
		if (headers.TryGetValue("expect", out string expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
			Send(s, "HTTP/1.1 100 Continue\r\n\r\n");
		headers.TryGetValue("content-length", out string length);
		byte[] body = new byte[int.Parse(length ?? "0")];
		s.ReadExactly(body, 0, body.Length);
		if (request[0] != "POST" || request[1] != LogPath)
		{
			Write(s, "404 Not Found", "no such endpoint");
			return;
		}
		string log;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(body))
				log = doc.RootElement.GetProperty("log").GetString();
		}
		catch (Exception e)
		{
			Write(s, "400 Bad Request", "bad body: " + e.Message);
			return;
		}
		lock (gate)
		{
			lines.Add(log);
			Monitor.PulseAll(gate);
		}
		Console.WriteLine("StatsEndpoint: log " + log);
		Write(s, "200 OK", "{\"code\":0}");
	}

	// The request line's words and the headers (keys in any case).
	static string[] ReadHead(Stream s, out Dictionary<string, string> headers)
	{
		string[] first = (ReadLine(s) + "  ").Split(' ');
		headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		for (string line = ReadLine(s); line.Length > 0; line = ReadLine(s))
		{
			int colon = line.IndexOf(':');
			if (colon > 0)
				headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
		}
		return first;
	}

	/// <summary>Reads one CRLF-terminated line byte by byte (so nothing past it is consumed); "" at the end of the stream.</summary>
	static string ReadLine(Stream s)
	{
		var bytes = new List<byte>();
		for (int b = s.ReadByte(); b >= 0 && b != '\n'; b = s.ReadByte())
			bytes.Add((byte)b);
		return Encoding.ASCII.GetString(bytes.ToArray()).TrimEnd('\r');
	}

	static void Send(Stream s, string text)
	{
		byte[] b = Encoding.UTF8.GetBytes(text);
		s.Write(b, 0, b.Length);
		s.Flush();
	}

	static void Write(Stream s, string status, string text)
	{
		Send(s, "HTTP/1.1 " + status + "\r\nContent-Length: " + Encoding.UTF8.GetByteCount(text) + "\r\nConnection: close\r\n\r\n" + text);
	}
}
