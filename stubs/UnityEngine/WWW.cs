// Engine stand-in: WWW, a real HTTP GET (HttpClient) that a coroutine waits on; LoadImageIntoTexture
// reads the PNG's width and height; Dispose releases a finished download.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> download;

        public WWW(string url)
        {
            this.url = url;
            download = client.GetByteArrayAsync(url);
        }

        public string url { get; }
        public bool isDone => download.IsCompleted;
        public override bool keepWaiting => !isDone;
        public byte[] bytes => download.IsCompletedSuccessfully ? download.Result : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);

        /// <summary>Gives the texture the PNG's size (the IHDR chunk); anything else leaves it as it is.</summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            var b = bytes;
            if (b.Length < 24 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G') return;
            texture.width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
            texture.height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
        }

        public void Dispose()
        {
            if (download.IsCompleted) download.Dispose();
        }
    }
}
