// Test helper: runs the player on a freshly reset engine and returns what it printed; also a loopback HTTP server for --host.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine, Console.Out and the data environment variable are process-wide, so tests in this
/// assembly run one at a time.
/// </summary>
public static class PlayerHarness
{
	// A new empty folder for PlayerPrefs and the bundle cache.
	public static string NewDataFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "scann3d-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	// Runs the player with these arguments and commands (one a line); pass the same dataFolder to start it again on kept data.
	public static string Run(string args, string commands, string dataFolder = null)
	{
		EngineHost.Reset();
		// With no dataFolder, each run gets a new folder, so nothing carries over from an earlier
		// run.
		Environment.SetEnvironmentVariable("SCANN3D_DATA", dataFolder ?? NewDataFolder());
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			// Arguments are split on spaces, so no single argument can contain one.
			Program.Run(args.Split(' ', StringSplitOptions.RemoveEmptyEntries), new StringReader(commands));
		}
		finally
		{
			// Restored in finally so that a run that throws does not leave later output captured.
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static T Get<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no object " + name);
		return go.GetComponent<T>();
	}

	public static string Bundles
	{
		get { return Path.Combine(Program.FindAssets(), "StreamingAssets", "Bundles"); }
	}
}

// Serves the shipped Bundles folder at http://127.0.0.1:PORT/data/ on a free port; other paths are 404.
public sealed class LoopbackServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string folder;
	public readonly string Url;
	public int Requests;

	public LoopbackServer(string folder)
	{
		this.folder = folder;
		// Port 0 makes the system pick a free port; the probe is stopped so HttpListener can bind
		// to it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				// GetContext throws once Dispose stops the listener, and that ends this thread.
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			// Incremented on this thread and read from the test thread.
			Interlocked.Increment(ref Requests);
			string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
			// Substring(6) drops the "/data/" prefix, so the rest is taken relative to the folder.
			string file = path.StartsWith("/data/") ? Path.Combine(folder, path.Substring(6)) : null;
			if (file != null && File.Exists(file))
			{
				byte[] bytes = File.ReadAllBytes(file);
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			else
				context.Response.StatusCode = 404;
			// Closing sends the response, including the 404.
			context.Response.Close();
		}
	}

	public void Dispose()
	{
		listener.Stop();
		listener.Close();
	}
}
