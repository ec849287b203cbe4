// Stand-in for the game's stats endpoint https://stats.example/archery/android/log: a local HTTP proxy that answers for that host itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Threading;

/// <summary>
/// StatServer posts {"log":"..."} to a fixed https URL; its proxy setting
/// (SaveManager.debugProxyAddress = "host:port") is pointed at this endpoint. It accepts
/// "CONNECT stats.example:443", speaks TLS itself with a certificate made for this run (a fresh
/// CA and a leaf for stats.example), reads the POST, answers 200 and records the "log" value.
/// Nothing is ever forwarded: other hosts get 403. The CA is trusted only in a process started
/// with SSL_CERT_FILE and STATS_TRUST_FILE naming the same file (it may not exist yet): Start
/// writes there the system CAs plus this run's CA (.NET reads the file named by SSL_CERT_FILE when
/// it first checks a certificate, and re-reads it within 5 s of a change). See TrustProblem.
/// Connections are served on the endpoint's own threads (the game blocks pool threads).
/// </summary>
public static partial class StatsEndpoint
{
	public const string Host = "stats.example";
	public const string LogPath = "/archery/android/log";
	/// <summary>Environment variable naming the file where Start writes the trust bundle (system CAs + this run's CA). The same path must be in SSL_CERT_FILE when the process starts.</summary>
	public const string TrustFileVariable = "STATS_TRUST_FILE";
	/// <summary>First line of a trust file written by StatsEndpoint; only such a file (or a missing one) is written.</summary>
	public const string TrustFileMarker = "# Trust bundle written by the stats.example stand-in (StatsEndpoint) for one run.";

	static readonly object gate = new object();
	static readonly List<string> lines = new List<string>();
	static TcpListener listener;
	static X509Certificate2 serverCert;
	static X509Certificate2 caCert;
	static string address;

	/// <summary>The log lines posted so far, in order of arrival (a copy).</summary>
	public static string[] Lines { get { lock (gate) return lines.ToArray(); } }

	/// <summary>"127.0.0.1:port" while running, else null.</summary>
	public static string Address { get { lock (gate) return address; } }

	/// <summary>PEM of this run's CA (null before the first Start).</summary>
	public static string CaCertificatePem { get { lock (gate) return caCert == null ? null : caCert.ExportCertificatePem(); } }

	/// <summary>
	/// Starts the endpoint (once; later calls return the same address) and returns "127.0.0.1:port",
	/// the value for SaveManager.debugProxyAddress.
	/// </summary>
	public static string Start()
	{
		lock (gate)
		{
			if (listener != null)
				return address;
			if (caCert == null)
				MakeCertificates();
			WriteTrustFile();
			listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			address = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
			var l = listener;
			// Own threads, not the thread pool: the game blocks pool threads while it waits for us.
			new Thread(() => AcceptLoop(l)) { IsBackground = true, Name = "StatsEndpoint" }.Start();
			Console.WriteLine("StatsEndpoint: listening on " + address + " for https://" + Host + LogPath);
			return address;
		}
	}

	/// <summary>Stops listening. Recorded lines stay until ClearLines.</summary>
	public static void Stop()
	{
		lock (gate)
		{
			if (listener == null)
				return;
			listener.Stop();
			listener = null;
			address = null;
		}
	}

	public static void ClearLines()
	{
		lock (gate) lines.Clear();
	}

	/// <summary>
	/// Waits (wall-clock: the game posts on worker threads) until a recorded line matches, and
	/// returns it, or null after timeoutMs.
	/// </summary>
	public static string WaitForLine(Predicate<string> match, int timeoutMs = 5000)
	{
		DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
		lock (gate)
		{
			while (true)
			{
				foreach (string s in lines)
					if (match(s))
						return s;
				int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
				if (left <= 0)
					return null;
				Monitor.Wait(gate, left);
			}
		}
	}

	/// <summary>
	/// Null when this process trusts the run's certificate (STATS_TRUST_FILE set, SSL_CERT_FILE equal
	/// to it at process start, the CA written there by Start); else what is wrong.
	/// </summary>
	public static string TrustProblem { get { lock (gate) return trustProblem; } }
	static string trustProblem = "StatsEndpoint not started";

	/// <summary>
	/// Creates the trust file of a run: the marker line and the system CA bundle (the shell
	/// equivalent: the TrustFileMarker line, then `cat /etc/ssl/certs/ca-certificates.crt`). Optional: Start
	/// creates the file when it is missing. Only a missing file or one that starts with the marker is written.
	/// </summary>
	public static void PrepareTrust(string path)
	{
		WriteGuarded(path, SystemBundleText());
	}

	static string SystemBundleText()
	{
		string system = FindSystemBundle();
		var sb = new StringBuilder();
		sb.Append(TrustFileMarker).Append('\n');
		if (system != null)
			sb.Append(File.ReadAllText(system)).Append('\n');
		return sb.ToString();
	}

	/// <summary>Appends this run's CA to the trust file (several processes of one run may share it).</summary>
	static void WriteTrustFile()
	{
		string path = Environment.GetEnvironmentVariable(TrustFileVariable);
		if (string.IsNullOrEmpty(path))
		{
			trustProblem = TrustFileVariable + " is not set: this run's certificate is not trusted in this process, the game's posts fail TLS validation";
			Console.WriteLine("StatsEndpoint: " + trustProblem);
			return;
		}
		try
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			// Processes of one run may share the file: append under a lock file.
			using (FileStream held = LockFile(path + ".lock"))
			{
				string text = File.Exists(path) ? ReadGuarded(path) : SystemBundleText();
				string pem = caCert.ExportCertificatePem();
				if (!text.Contains(pem))
					text += "# stats.example stand-in CA, made for this run\n" + pem + "\n";
				WriteGuarded(path, text);
			}
		}
		catch (Exception e)
		{
			trustProblem = e.Message;
			Console.WriteLine("StatsEndpoint: " + trustProblem);
			return;
		}
		if (Environment.GetEnvironmentVariable("SSL_CERT_FILE") != path)
			trustProblem = "SSL_CERT_FILE is not " + path + " (" + TrustFileVariable + "): this run's certificate is not trusted in this process";
		else
			trustProblem = null;
		if (trustProblem != null)
			Console.WriteLine("StatsEndpoint: " + trustProblem);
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

	static string ReadGuarded(string path)
	{
		string text = File.ReadAllText(path);
		if (!text.StartsWith(TrustFileMarker, StringComparison.Ordinal))
			throw new InvalidOperationException("refusing to write " + path + " (not a trust file written by StatsEndpoint)");
		return text;
	}

	static void WriteGuarded(string path, string text)
	{
		if (File.Exists(path))
			ReadGuarded(path);
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		string tmp = path + ".tmp" + Environment.ProcessId;
		File.WriteAllText(tmp, text);
		File.Move(tmp, path, true);
	}

	static string FindSystemBundle()
	{
		string[] candidates = {
			"/etc/ssl/certs/ca-certificates.crt",
			"/etc/pki/tls/certs/ca-bundle.crt",
			"/etc/ssl/ca-bundle.pem",
			"/etc/ssl/cert.pem",
		};
		foreach (string c in candidates)
			if (File.Exists(c))
				return c;
		return null;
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
			X509Certificate2 ca = caReq.CreateSelfSigned(now.AddMinutes(-5), now.AddDays(2));

			var leafReq = new CertificateRequest("CN=" + Host, leafKey, HashAlgorithmName.SHA256);
			var san = new SubjectAlternativeNameBuilder();
			san.AddDnsName(Host);
			leafReq.CertificateExtensions.Add(san.Build());
			leafReq.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, true));
			leafReq.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature, true));
			leafReq.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
			leafReq.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromCertificate(ca, true, false));
			byte[] serial = new byte[16];
			RandomNumberGenerator.Fill(serial);
			serial[0] &= 0x7f;
			using (X509Certificate2 leafPublic = leafReq.Create(ca, now.AddMinutes(-5), now.AddDays(1), serial))
			using (X509Certificate2 leaf = leafPublic.CopyWithPrivateKey(leafKey))
			{
				// A PKCS#12 round trip gives a certificate whose key SslStream can use everywhere.
				serverCert = X509CertificateLoader.LoadPkcs12(leaf.Export(X509ContentType.Pkcs12), null);
			}
			caCert = X509CertificateLoader.LoadCertificate(ca.RawData);
			ca.Dispose();
		}
	}

	static void AcceptLoop(TcpListener l)
	{
		while (true)
		{
			TcpClient client;
			try { client = l.AcceptTcpClient(); }
			catch (Exception) { return; }
			new Thread(() => Serve(client)) { IsBackground = true, Name = "StatsEndpoint connection" }.Start();
		}
	}

	static void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				NetworkStream net = client.GetStream();
				net.ReadTimeout = 10000;
				net.WriteTimeout = 10000;
				var head = ReadHead(net);
				if (head == null)
					return;
				string[] requestLine = head.Item1.Split(' ');
				if (requestLine.Length < 2 || requestLine[0] != "CONNECT")
				{
					// Plain proxying is not offered: nothing leaves this machine.
					WriteSimple(net, "403 Forbidden", "only CONNECT " + Host + ":443 is served here");
					return;
				}
				string target = requestLine[1];
				if (!string.Equals(target, Host + ":443", StringComparison.OrdinalIgnoreCase))
				{
					Console.WriteLine("StatsEndpoint: refused CONNECT " + target);
					WriteSimple(net, "403 Forbidden", "only " + Host + ":443 is served here");
					return;
				}
				byte[] ok = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
				net.Write(ok, 0, ok.Length);
				net.Flush();
				using (var tls = new SslStream(net, false))
				{
					var options = new SslServerAuthenticationOptions {
						ServerCertificate = serverCert,
						ClientCertificateRequired = false,
						EnabledSslProtocols = SslProtocols.None,
					};
					tls.AuthenticateAsServer(options);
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
		Tuple<string, Dictionary<string, string>> head;
		try
		{
			head = ReadHead(s);
		}
		catch (IOException)
		{
			head = null;
		}
		if (head == null)
		{
			Console.WriteLine("StatsEndpoint: tunnel closed before a request (does the client trust this run's certificate? see StatsEndpoint.TrustProblem)");
			return;
		}
		string[] requestLine = head.Item1.Split(' ');
		Dictionary<string, string> headers = head.Item2;
		if (headers.TryGetValue("expect", out string expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
		{
			byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
			s.Write(cont, 0, cont.Length);
			s.Flush();
		}
		byte[] body = ReadBody(s, headers);
		string path = requestLine.Length > 1 ? requestLine[1] : "";
		if (requestLine[0] != "POST" || path != LogPath)
		{
			WriteSimple(s, "404 Not Found", "no such endpoint");
			return;
		}
		string log;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(body))
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object || !doc.RootElement.TryGetProperty("log", out JsonElement v) || v.ValueKind != JsonValueKind.String)
					throw new FormatException("no \"log\" string");
				log = v.GetString();
			}
		}
		catch (Exception e)
		{
			WriteSimple(s, "400 Bad Request", "bad body: " + e.Message);
			return;
		}
		lock (gate)
		{
			lines.Add(log);
			Monitor.PulseAll(gate);
		}
		Console.WriteLine("StatsEndpoint: log " + log);
		WriteJson(s, "200 OK", "{\"code\":0}");
	}

	static Tuple<string, Dictionary<string, string>> ReadHead(Stream s)
	{
		string first = ReadLine(s);
		if (string.IsNullOrEmpty(first))
			return null;
		var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		while (true)
		{
			string line = ReadLine(s);
			if (line == null || line.Length == 0)
				break;
			int colon = line.IndexOf(':');
			if (colon > 0)
				headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
		}
		return Tuple.Create(first, headers);
	}

	/// <summary>Reads one CRLF-terminated line byte by byte (so nothing past the head is consumed).</summary>
	static string ReadLine(Stream s)
	{
		var bytes = new List<byte>();
		while (true)
		{
			int b = s.ReadByte();
			if (b < 0)
				return bytes.Count == 0 ? null : Encoding.ASCII.GetString(bytes.ToArray());
			if (b == '\n')
				break;
			bytes.Add((byte)b);
			if (bytes.Count > 16384)
				throw new InvalidDataException("header line too long");
		}
		if (bytes.Count > 0 && bytes[bytes.Count - 1] == '\r')
			bytes.RemoveAt(bytes.Count - 1);
		return Encoding.ASCII.GetString(bytes.ToArray());
	}

	static byte[] ReadBody(Stream s, Dictionary<string, string> headers)
	{
		if (headers.TryGetValue("transfer-encoding", out string te) && te.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
		{
			var all = new MemoryStream();
			while (true)
			{
				string sizeLine = ReadLine(s) ?? "0";
				int semi = sizeLine.IndexOf(';');
				int size = Convert.ToInt32((semi >= 0 ? sizeLine.Substring(0, semi) : sizeLine).Trim(), 16);
				if (size == 0)
				{
					while (!string.IsNullOrEmpty(ReadLine(s))) { }
					break;
				}
				byte[] chunk = ReadExactly(s, size);
				all.Write(chunk, 0, chunk.Length);
				ReadLine(s);
			}
			return all.ToArray();
		}
		if (headers.TryGetValue("content-length", out string cl) && int.TryParse(cl, out int length) && length > 0)
			return ReadExactly(s, length);
		return new byte[0];
	}

	static byte[] ReadExactly(Stream s, int count)
	{
		byte[] buffer = new byte[count];
		int read = 0;
		while (read < count)
		{
			int n = s.Read(buffer, read, count - read);
			if (n <= 0)
				throw new EndOfStreamException();
			read += n;
		}
		return buffer;
	}

	static void WriteSimple(Stream s, string status, string text)
	{
		Write(s, status, "text/plain; charset=utf-8", text);
	}

	static void WriteJson(Stream s, string status, string json)
	{
		Write(s, status, "application/json; charset=utf-8", json);
	}

	static void Write(Stream s, string status, string type, string text)
	{
		byte[] body = Encoding.UTF8.GetBytes(text);
		string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
		byte[] h = Encoding.ASCII.GetBytes(head);
		s.Write(h, 0, h.Length);
		s.Write(body, 0, body.Length);
		s.Flush();
	}
}
