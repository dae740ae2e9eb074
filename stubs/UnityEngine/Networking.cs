// Stand-in for Unity's WWW and UnityWebRequestTexture: both read local files.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly int frame;
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// The file is already read in the constructor, but isDone stays false until
        /// Time.frameCount passes the creation frame. The wait is one frame however large the file,
        /// while Unity's finishes when the download does.
        /// </summary>
        public bool isDone { get { return Time.frameCount > frame; } }
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url)
        {
            frame = Time.frameCount;
            try
            {
                bytes = File.ReadAllBytes(Networking.UnityWebRequest.LocalPath(url));
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        // Releases the downloaded bytes.
        public void Dispose() { bytes = null; }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal int frame;
        public override bool isDone { get { return Time.frameCount > frame; } }
    }

    public class DownloadHandler
    {
        internal byte[] data;
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        internal Texture2D texture;

        public static Texture2D GetContent(UnityWebRequest www)
        {
            return (www.downloadHandler as DownloadHandlerTexture)?.texture;
        }

        // Width and height come from the PNG header (IHDR, big-endian).
        internal void Read(byte[] png)
        {
            data = png;
            // Only a PNG header is read. No pixels are decoded and JPEG data throws, while Unity's
            // texture download decodes both.
            if (png.Length < 24 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G') throw new InvalidDataException("not a PNG");
            int w = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
            int h = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
            texture = new Texture2D(w, h);
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public string url { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }

        public UnityWebRequest(string url) { this.url = url; }

        internal static string LocalPath(string url)
        {
            return url.StartsWith("file://") ? url.Substring(7) : url;
        }

        public UnityWebRequestAsyncOperation Send()
        {
            try
            {
                byte[] data = File.ReadAllBytes(LocalPath(url));
                if (downloadHandler is DownloadHandlerTexture t) t.Read(data);
                else if (downloadHandler != null) downloadHandler.data = data;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
            return new UnityWebRequestAsyncOperation { frame = Time.frameCount };
        }

        // Releases the downloaded data; a texture already taken from it stays.
        public void Dispose() { if (downloadHandler != null) downloadHandler.data = null; }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerTexture() };
        }
    }
}
