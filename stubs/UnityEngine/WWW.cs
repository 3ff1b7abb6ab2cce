// Stand-in for Unity's engine (UnityEngine): WWW / WWWForm over HttpClient, Texture2D (PNG bytes kept) and Sprite.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient http = new HttpClient();
        byte[] data;
        volatile bool done;

        public WWW(string url) : this(url, null) { }

        // GET, or POST of the form's fields; runs in the background, isDone when finished.
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    using var response = form == null
                        ? await http.GetAsync(url)
                        : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
                }
                catch (Exception e) { error = e.Message; }
                done = true;
            });
        }

        public string url { get; }
        public bool isDone => done;
        public string error { get; private set; }
        public byte[] bytes => data ?? Array.Empty<byte>();
        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class Texture2D : Object
    {
        byte[] png;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public int width { get; private set; }
        public int height { get; private set; }

        // Takes PNG bytes: the size comes from the IHDR header; the bytes are kept for EncodeToPNG.
        public bool LoadImage(byte[] data)
        {
            // Only PNG is accepted in this stub, and the image is not decoded; Unity's LoadImage
            // also loads JPG data, which this stub rejects with false.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            png = data;
            return true;
        }

        /// <summary>
        /// This stub gives back the loaded bytes unchanged, or an empty array if none were loaded,
        /// while Unity encodes the texture's pixels.
        /// </summary>
        public byte[] EncodeToPNG() => png ?? Array.Empty<byte>();
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot argument is ignored in this stub; Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }
}
