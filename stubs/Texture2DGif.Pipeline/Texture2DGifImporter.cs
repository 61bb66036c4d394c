// Texture2DGif pipeline extension: the importer. StbImageSharp decodes every frame of the .gif, each one
// already composed on the full canvas (disposal and transparency applied), as RGBA.
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using StbImageSharp;

namespace Texture2DGif.Pipeline
{
    [ContentImporter(".gif", DisplayName = "Texture2DGif Importer", DefaultProcessor = nameof(Texture2DGifProcessor))]
    public class Texture2DGifImporter : ContentImporter<Texture2DGifContent>
    {
        public override Texture2DGifContent Import(string filename, ContentImporterContext context)
        {
            var gif = new Texture2DGifContent { Identity = new ContentIdentity(filename, nameof(Texture2DGifImporter)) };
            using (var stream = File.OpenRead(filename))
            {
                foreach (AnimatedFrameResult frame in ImageResult.AnimatedGifFramesFromStream(stream, ColorComponents.RedGreenBlueAlpha))
                {
                    gif.Width = frame.Width;
                    gif.Height = frame.Height;
                    // SetPixelData copies, so the decoder may reuse its buffer for the next frame.
                    var bitmap = new PixelBitmapContent<Color>(frame.Width, frame.Height);
                    bitmap.SetPixelData(frame.Data);
                    var texture = new Texture2DContent { Identity = gif.Identity };
                    texture.Mipmaps.Add(bitmap);
                    gif.Frames.Add(texture);
                }
            }
            if (gif.Frames.Count == 0)
                throw new InvalidContentException("The GIF has no frame.", gif.Identity);
            context.Logger.Log(string.Format("{0}: {1} frames of {2}x{3}", filename, gif.Frames.Count, gif.Width, gif.Height));
            return gif;
        }
    }
}
