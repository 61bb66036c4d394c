/*
 * Wraps a shader effect and exposes its ViewMat, ProjectionMat, WorldMat and UVMat matrices and
 * its Material texture as typed properties. Each accessor looks the parameter up by name on every
 * get or set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio
{
    public class QuadEffect : Effect
    {
        /// <summary>
        /// The effect passed in is cloned, so parameter values set on this instance do not change
        /// the source effect or other QuadEffects built from it.
        /// </summary>
        public QuadEffect(Effect effect) : base(effect.Clone())
        {
        }

        public Matrix View
        {
            get { return Parameters["ViewMat"].GetValueMatrix(); }
            set { Parameters["ViewMat"].SetValue(value); }
        }

        public Matrix Projection
        {
            get { return Parameters["ProjectionMat"].GetValueMatrix(); }
            set { Parameters["ProjectionMat"].SetValue(value); }
        }

        public Matrix World
        {
            get { return Parameters["WorldMat"].GetValueMatrix(); }
            set { Parameters["WorldMat"].SetValue(value); }
        }

        public Matrix UV
        {
            get { return Parameters["UVMat"].GetValueMatrix(); }
            set { Parameters["UVMat"].SetValue(value); }
        }

        public Texture2D Texture
        {
            get { return Parameters["Material"].GetValueTexture2D(); }
            set { Parameters["Material"].SetValue(value); }
        }
    }
}
