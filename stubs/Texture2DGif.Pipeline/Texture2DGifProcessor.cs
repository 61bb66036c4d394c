// Texture2DGif pipeline extension: the processor. Premultiplies each frame's alpha, as MonoGame's
// TextureProcessor does by default, so the frames blend like the game's other textures.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;

namespace Texture2DGif.Pipeline
{
    [ContentProcessor(DisplayName = "Texture2DGif Processor")]
    public class Texture2DGifProcessor : ContentProcessor<Texture2DGifContent, Texture2DGifContent>
    {
        public bool PremultiplyAlpha { get; set; } = true;

        public override Texture2DGifContent Process(Texture2DGifContent input, ContentProcessorContext context)
        {
            if (!PremultiplyAlpha)
                return input;
            foreach (Texture2DContent frame in input.Frames)
            {
                var bitmap = (PixelBitmapContent<Color>)frame.Mipmaps[0];
                for (int y = 0; y < bitmap.Height; y++)
                {
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        Color c = bitmap.GetPixel(x, y);
                        bitmap.SetPixel(x, y, Color.FromNonPremultiplied(c.R, c.G, c.B, c.A));
                    }
                }
            }
            return input;
        }
    }
}
