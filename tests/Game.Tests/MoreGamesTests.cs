/*
 * Tests the more-games feature against a real HTTP feed. A python3 http.server serves a temporary
 * copy of the stub feed, MoreGameData downloads the XML and images from it, and MoreGames_Loading
 * shows one listed game and opens its link. StartFeedServer sets the server and copy fields, and
 * Dispose kills the server and deletes the copy after each test. The second test points at a port
 * with no listener to check that a failed download leaves the loading screen as it was.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Belderix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MoreGamesTests : GameTest, IDisposable
    {
        /// <summary>
        /// Null when a test starts no server, which is why Dispose checks it before killing.
        /// </summary>
        Process server;
        string copy;

        /// <summary>Serves a copy of stubs/MoreGamesFeed on a free local port (its image URLs moved to
        /// that port) and gives the feed's URL.</summary>
        string StartFeedServer()
        {
            // Walks up from the test binary folder until a parent holds stubs/MoreGamesFeed.
            var feed = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(feed, "stubs", "MoreGamesFeed"))) feed = Path.GetDirectoryName(feed);
            feed = Path.Combine(feed, "stubs", "MoreGamesFeed");
            // Port 0 lets the OS choose a free port; stopping the listener frees it for the python
            // server to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            copy = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "more-games-feed-" + port)).FullName;
            foreach (var file in Directory.GetFiles(feed)) File.Copy(file, Path.Combine(copy, Path.GetFileName(file)), true);
            var xml = Path.Combine(copy, "MoreGames.xml");
            // The stub XML points its images at port 8765, so that is rewritten to the chosen port
            // and the same server can serve them.
            File.WriteAllText(xml, File.ReadAllText(xml).Replace("127.0.0.1:8765", "127.0.0.1:" + port));
            server = Process.Start(new ProcessStartInfo("python3", $"-m http.server --bind 127.0.0.1 {port} --directory {copy}") { RedirectStandardError = true, RedirectStandardOutput = true });
            // Both redirected streams are read asynchronously so the server never stalls on a full
            // pipe.
            server.BeginErrorReadLine();
            server.BeginOutputReadLine();
            // Retries the connection up to 100 times, 50 ms apart (about 5 s). If it never
            // connects, the URL is returned anyway and the asserts fail later.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) break; }
                catch (SocketException) { Thread.Sleep(50); }
            }
            return $"http://127.0.0.1:{port}/MoreGames.xml";
        }

        public void Dispose()
        {
            // Undoes the product name that the first test sets.
            Host.ProductName = "Game";
            if (server != null && !server.HasExited) { server.Kill(); server.WaitForExit(); }
            if (copy != null) Directory.Delete(copy, true);
        }

        /// <summary>Runs frames (with real time passing for the downloads) until the condition holds.</summary>
        static void Pump(Func<bool> condition)
        {
            // Runs at most 400 frames with 10 ms sleeps and returns without error on timeout, so
            // the asserts report any failure.
            for (int i = 0; i < 400 && !condition(); i++) { Host.Frame(); Thread.Sleep(10); }
        }

        [Fact]
        public void LoadingScreenShowsAnotherGameFromTheFeedAndDownloadOpensItsLink()
        {
            Host.ProductName = "Sample City Runner";
            var data = Host.Build<MoreGameData>();
            data.URL = StartFeedServer();
            // Waits until the entry count is known and every icon and screenshot texture has
            // arrived.
            Pump(() => data.ElementLength > 0 && data.Icons.Concat(data.ScreenShots_Saved).All(image => image != null));

            // The stub feed lists three games, with 8-pixel-wide icons and 16-pixel-wide
            // screenshots.
            Assert.Equal(3, data.ElementLength);
            Assert.All(data.Icons, icon => Assert.Equal(8, icon.width));
            Assert.All(data.ScreenShots_Saved, shot => Assert.Equal(16, shot.width));

            // The loading screen of a later scene, MoreGameData kept from the first one.
            var loading = Host.Build<MoreGames_Loading>();
            Host.Run(0.1f);
            Assert.Contains("account: Sample Studio", Host.Screen());
            Assert.DoesNotContain("Sample City Runner", Host.Screen());
            // Finds which entry was picked by its on-screen title. Stars fill to rating / 5, so a
            // rating of 4.5 gives 0.9.
            int shown = Array.FindIndex(data.GameName, name => Host.Screen().Contains("title: " + name));
            var stars = F<Image>(loading, "stars");
            Assert.Equal(float.Parse(data.RattingNum[shown], System.Globalization.CultureInfo.InvariantCulture) / 5f, stars.fillAmount, 3);

            F<Button>(loading, "download").onClick.Invoke();
            Assert.Equal("OpenURL: " + data.PlayStoreLink[shown], Host.Log.Last());
        }

        [Fact]
        public void WithNoFeedServerTheLoadingScreenStaysAsItIs()
        {
            var data = Host.Build<MoreGameData>();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Nothing listens on that port once the listener stops, so the download fails to
            // connect.
            data.URL = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/MoreGames.xml";
            listener.Stop();
            var loading = Host.Build<MoreGames_Loading>();

            Pump(() => Host.Log.Any(line => line.StartsWith("Exception")));
            Host.Run(1f);

            Assert.Equal("", Host.Screen());
            // The stars keep their initial fill of 1, and the component stays active.
            Assert.Equal(1f, F<Image>(loading, "stars").fillAmount);
            Assert.True(loading.isActiveAndEnabled);
        }
    }
}
