// Stand-in for the XNA extension library's animated-GIF texture: our own code, written from BrimeRio's
// calls (Animator: the frame indexer, Width, Height; ContentController: loading through the ContentManager).
// Each GIF frame is an ordinary Texture2D, read from the .xnb by Texture2DGifReader.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Extension
{
    public class Texture2DGif
    {
        private readonly Texture2D[] frames;

        public Texture2DGif(int width, int height, Texture2D[] frames)
        {
            if (frames == null)
                throw new ArgumentNullException(nameof(frames));
            Width = width;
            Height = height;
            this.frames = frames;
        }

        /// <summary>The frame at this index, 0 being the GIF's first.</summary>
        public Texture2D this[int index]
        {
            get { return frames[index]; }
        }

        /// <summary>Width of the GIF's canvas, in pixels; every frame has this size.</summary>
        public int Width { get; }

        /// <summary>Height of the GIF's canvas, in pixels; every frame has this size.</summary>
        public int Height { get; }
    }
}
