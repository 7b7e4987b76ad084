/*
 * Checks the game's calls out of the engine: notification requests reach the phone activity, and
 * asset bundles are fetched over HTTP and cached. The bundle test serves fixed bytes from a local
 * HttpListener on a free port. It points the game at that host and at a fresh cache folder through
 * environment variables, which it clears afterwards.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class PhoneTests
{
	[Fact]
	public void NotificationsReachThePhonesActivity()
	{
		Game.Start();
		NotificationManager.SendNotification("Come back", 60, 1);
		NotificationManager.CancelNotification(1);
		// PlayerLoop.log records each call on the activity together with its arguments, so the
		// exact text is matched.
		Assert.True(Game.Logged("com.unity3d.player.UnityPlayer.currentActivity.Call(SendNotification, Come back, 60, 1)"));
		Assert.True(Game.Logged("com.unity3d.player.UnityPlayer.currentActivity.Call(CancelNotification, 1)"));
	}

	static int FreePort()
	{
		// Port 0 lets the system choose a free port. The probe is then stopped and that port is
		// handed to the HTTP host.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	[Fact]
	public void BundlesAreFetchedFromTheBundleHostAndCached()
	{
		byte[] served = Encoding.UTF8.GetBytes("bundle bytes");
		int port = FreePort();
		HttpListener host = new HttpListener();
		host.Prefixes.Add("http://127.0.0.1:" + port + "/");
		host.Start();
		// Answers every request with the same bytes until Stop or Close makes GetContext throw,
		// which ends the task.
		Task.Run(() =>
		{
			while (host.IsListening)
			{
				HttpListenerContext context;
				try { context = host.GetContext(); } catch (HttpListenerException) { return; }
				context.Response.OutputStream.Write(served, 0, served.Length);
				context.Response.Close();
			}
		});
		string cache = Path.Combine(Path.GetTempPath(), "cache-" + Guid.NewGuid());
		Environment.SetEnvironmentVariable("UNITY_CACHE_DIR", cache);
		Environment.SetEnvironmentVariable("UNITY_BUNDLE_HOST", "http://127.0.0.1:" + port);
		try
		{
			Game.Start();
			DownloadManager downloads = GameObject.Find("DownloadManager").GetComponent<DownloadManager>();
			downloads.DownloadAssets("mapa1");
			Assert.True(DownloadManager.loading);
			Assert.True(Game.Until(() => !DownloadManager.loading));
			Assert.Single(Directory.GetFiles(cache));
			// With the host stopped, the two PrepareAssets calls must still yield the served
			// bytes, so they cannot have come over HTTP.
			host.Stop();

			downloads.PrepareAssets("mapa2");
			Assert.True(Game.Until(() => !DownloadManager.loading));
			Assert.Equal(served, ((TextAsset)DownloadManager.bundle.mainAsset).bytes);
			downloads.PrepareAssets("mapa2");
			Assert.True(Game.Until(() => !DownloadManager.loading));
			Assert.Equal(served, ((TextAsset)DownloadManager.bundle.mainAsset).bytes);

			// An unknown name, and then an empty cache folder with the host down, must each end
			// loading with an error logged. The log is cleared in between so the second check
			// cannot pass on the first message.
			downloads.DownloadAssets("unknown");
			Assert.True(Game.Until(() => !DownloadManager.loading));
			Assert.True(Game.Logged("WWW download had an error"));
			Environment.SetEnvironmentVariable("UNITY_CACHE_DIR", cache + "-empty");
			PlayerLoop.log.Clear();
			downloads.DownloadAssets("extra");
			Assert.True(Game.Until(() => !DownloadManager.loading));
			Assert.True(Game.Logged("WWW download had an error"));
		}
		finally
		{
			// Runs even when an assert fails, so the listener and both variables never leak into
			// later tests.
			host.Close();
			Environment.SetEnvironmentVariable("UNITY_BUNDLE_HOST", null);
			Environment.SetEnvironmentVariable("UNITY_CACHE_DIR", null);
		}
	}
}
