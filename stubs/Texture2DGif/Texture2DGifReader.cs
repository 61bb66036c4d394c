// Stand-in ContentTypeReader for Texture2DGif: reads what Texture2DGifWriter (../Texture2DGif.Pipeline)
// wrote: the canvas width and height, the frame count, then each frame as a Texture2D object.
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Extension
{
    public class Texture2DGifReader : ContentTypeReader<Texture2DGif>
    {
        protected override Texture2DGif Read(ContentReader input, Texture2DGif existingInstance)
        {
            int width = input.ReadInt32();
            int height = input.ReadInt32();
            int count = input.ReadInt32();
            var frames = new Texture2D[count];
            for (int i = 0; i < count; i++)
                frames[i] = input.ReadObject<Texture2D>();
            return new Texture2DGif(width, height, frames);
        }
    }
}
