// Texture2DGif pipeline extension: the build-time form of an animated GIF, every frame as a
// Texture2DContent of the GIF's canvas size, in the GIF's order.
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;

namespace Texture2DGif.Pipeline
{
    public class Texture2DGifContent : ContentItem
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public List<Texture2DContent> Frames { get; } = new List<Texture2DContent>();
    }
}
