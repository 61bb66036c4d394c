// Texture2DGif pipeline extension: the writer. Writes the canvas width and height, the frame count and
// each frame as a Texture2D object, and names the runtime reader in the Texture2DGif stand-in assembly.
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace Texture2DGif.Pipeline
{
    [ContentTypeWriter]
    public class Texture2DGifWriter : ContentTypeWriter<Texture2DGifContent>
    {
        protected override void Write(ContentWriter output, Texture2DGifContent value)
        {
            output.Write(value.Width);
            output.Write(value.Height);
            output.Write(value.Frames.Count);
            foreach (Texture2DContent frame in value.Frames)
                output.WriteObject(frame);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "Microsoft.Xna.Framework.Extension.Texture2DGifReader, Texture2DGif";
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "Microsoft.Xna.Framework.Extension.Texture2DGif, Texture2DGif";
        }
    }
}
