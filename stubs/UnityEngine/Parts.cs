// Stand-in for Unity (UnityEngine): textures, sprites, sound, animation, colliders, the UI parts and
// WWW. Nothing is drawn or played; textures hold real pixels and WWW makes real HTTP requests.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 = 5, RGBA32 = 4 }

    public enum TextureWrapMode { Repeat }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode;
    }

    /// <summary>RGBA pixels, rows counted from the bottom as in Unity; blank until set.</summary>
    public class Texture2D : Texture
    {
        private byte[] mPixels;

        public Texture2D(int aWidth, int aHeight)
        {
            width = aWidth;
            height = aHeight;
        }

        /// <summary>
        /// The format and mip chain arguments are ignored: pixels are always four RGBA bytes each,
        /// where Unity stores the requested format.
        /// </summary>
        public Texture2D(int aWidth, int aHeight, TextureFormat aFormat, bool aMipChain) : this(aWidth, aHeight) { }

        private byte[] Pixels
        {
            get { return mPixels ?? (mPixels = new byte[width * height * 4]); }
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds");
            }
            Color[] colors = new Color[blockWidth * blockHeight];
            byte[] pixels = Pixels;
            for (int row = 0; row < blockHeight; row++)
            {
                for (int col = 0; col < blockWidth; col++)
                {
                    int i = ((y + row) * width + x + col) * 4;
                    colors[row * blockWidth + col] = new Color32(pixels[i], pixels[i + 1], pixels[i + 2], pixels[i + 3]);
                }
            }
            return colors;
        }

        public void SetPixels(Color[] aColors)
        {
            byte[] pixels = Pixels;
            for (int i = 0; i < aColors.Length && i < width * height; i++)
            {
                Color32 c = aColors[i];
                pixels[i * 4] = c.r;
                pixels[i * 4 + 1] = c.g;
                pixels[i * 4 + 2] = c.b;
                pixels[i * 4 + 3] = c.a;
            }
        }

        /// <summary>
        /// In Unity, Apply uploads the pixels to the GPU; here it does nothing, and set pixels read
        /// back without it.
        /// </summary>
        public void Apply() { }

        /// <summary>Replaces size and pixels with a decoded PNG or JPEG; false when the data is no picture.</summary>
        public bool LoadImage(byte[] aData)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(aData, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            width = image.Width;
            height = image.Height;
            mPixels = FlipRows(image.Data, width, height);
            return true;
        }

        public byte[] EncodeToPNG()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(FlipRows(Pixels, width, height), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        /// <summary>There is no renderer: the region read is blank.</summary>
        public void ReadPixels(Rect aSource, int aDestX, int aDestY, bool aRecalculateMipMaps)
        {
            // The whole texture is zeroed, not only the region at aDestX, aDestY, and the source
            // rect is ignored.
            Array.Clear(Pixels, 0, Pixels.Length);
        }

        private static byte[] FlipRows(byte[] aPixels, int aWidth, int aHeight)
        {
            byte[] flipped = new byte[aWidth * aHeight * 4];
            for (int row = 0; row < aHeight; row++)
            {
                Array.Copy(aPixels, row * aWidth * 4, flipped, (aHeight - 1 - row) * aWidth * 4, aWidth * 4);
            }
            return flipped;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D aTexture, Rect aRect, Vector2 aPivot)
        {
            // The rect and pivot are ignored and only the texture is kept, where Unity's sprite
            // keeps both.
            return new Sprite { texture = aTexture };
        }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public float playbackTime;
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    /// <summary>A clip of silence with a length.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string aName, int aLengthSamples, int aChannels, int aFrequency, bool aStream)
        {
            return new AudioClip { name = aName, length = (float)aLengthSamples / aFrequency };
        }
    }

    /// <summary>Plays nothing; a clip counts as playing until its length has passed, or while it loops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private bool mIsPlaying;
        private float mStartTime;

        public bool isPlaying
        {
            // With no clip, Play makes this true until Stop, whereas Unity reports false for a
            // source that has no clip.
            get { return mIsPlaying && (loop || clip == null || Time.time - mStartTime < clip.length); }
        }

        public void Play()
        {
            mIsPlaying = true;
            mStartTime = Time.time;
        }

        public void Stop() { mIsPlaying = false; }

        public void PlayOneShot(AudioClip aClip) { }
    }

    public class Collision { }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        /// <summary>
        /// The transform's scale and rotation do not reach the bounds below, as they do in Unity.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);

        /// <summary>Centred on the object's position, the collider's size across.</summary>
        public override Bounds bounds { get { return new Bounds(transform.position, new Vector3(size.x, size.y, 0)); } }
    }

    /// <summary>
    /// A real HTTP GET. The scripts name their servers by host name; GAME_SERVER_URL (such as
    /// http://127.0.0.1:8000) sends every request to that server instead, path and query kept.
    /// Without it no request leaves the machine and each one fails.
    /// </summary>
    public class WWW
    {
        private static readonly HttpClient mClient = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        private readonly Task mTask;
        private byte[] mBytes = new byte[0];
        private string mError;

        public WWW(string aUrl)
        {
            string url = MapUrl(aUrl);
            if (url == null)
            {
                mError = "Cannot resolve destination host";
            }
            else
            {
                mTask = Fetch(url);
            }
        }

        public static string MapUrl(string aUrl)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            Uri uri;
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(aUrl, UriKind.Absolute, out uri))
            {
                return null;
            }
            return server.TrimEnd('/') + uri.PathAndQuery;
        }

        private async Task Fetch(string aUrl)
        {
            try
            {
                using (HttpResponseMessage response = await mClient.GetAsync(aUrl).ConfigureAwait(false))
                {
                    mBytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                mError = e.Message;
            }
        }

        internal bool WaitUntilDone()
        {
            if (mTask != null)
            {
                mTask.Wait();
            }
            return true;
        }

        /// <summary>
        /// Reading error or bytes blocks until the request ends, where Unity's WWW returns at once
        /// and is polled through isDone.
        /// </summary>
        public string error { get { WaitUntilDone(); return mError; } }
        public byte[] bytes { get { WaitUntilDone(); return mBytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(bytes);
                return texture;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
    }

    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    /// <summary>What is typed shows in its text component, as in Unity.</summary>
    public class InputField : MonoBehaviour
    {
        private string mText = string.Empty;
        public Text textComponent;

        public string text
        {
            get { return mText; }
            set
            {
                mText = value ?? string.Empty;
                if (textComponent != null)
                {
                    textComponent.text = mText;
                }
            }
        }
    }

    /// <summary>The value stays within minValue..maxValue, as in Unity.</summary>
    public class Slider : MonoBehaviour
    {
        private float mMinValue;
        private float mMaxValue = 1;
        private float mValue;

        public float minValue { get { return mMinValue; } set { mMinValue = value; this.value = mValue; } }
        public float maxValue { get { return mMaxValue; } set { mMaxValue = value; this.value = mValue; } }
        public float value { get { return mValue; } set { mValue = Math.Max(mMinValue, Math.Min(mMaxValue, value)); } }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
