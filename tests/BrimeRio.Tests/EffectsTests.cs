/*
 * Checks, on the game shared by the "Game" collection, that an animation stepped by hand stops on
 * its last frame, that a one-shot particle emitter removes itself, and that the sound manager lets
 * go of finished sounds. Every step that touches game state runs inside F.Do on the game's thread,
 * and RunUntil polls its condition there between frames.
 */
using BrimeRio.Entities.Particles;
using BrimeRio.Managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace BrimeRio.Tests
{
    [Collection("Game")]
    public class EffectsTests
    {
        private readonly GameFixture F;

        public EffectsTests(GameFixture fixture)
        {
            F = fixture;
        }

        [Fact]
        public void AnimationTurnedByHandStopsOnItsLastFrame()
        {
            F.Do(() =>
            {
                Animator anim = new Animator("GabeN", 0.07f, 11, 9, false, false);
                for (int i = 0; i < 4; i++)
                    anim.NextFrame();
                // After the extra steps, Draw must return the very object ForceDraw(11) does, so
                // stepping stopped on that frame instead of wrapping.
                Assert.Same(anim.ForceDraw(11), anim.Draw());
            });
        }

        [Fact]
        public void OneShotEmitterGoesOnceItsParticlesDie()
        {
            Emiter emiter = null;
            F.Do(() =>
            {
                ParticleManager.AddEmiter("", null, ContentController.Particles["win_particle"], Vector2.Zero, 5, true);
                // AddEmiter returns nothing, so the new emitter is read as the list's last entry
                // within the same Do, before any frame can change the list.
                emiter = ParticleManager.Emiters[ParticleManager.Emiters.Count - 1];
            });
            F.RunUntil(() => !ParticleManager.Emiters.Contains(emiter), 15);
        }

        [Fact]
        public void FinishedSoundsAreLetGo()
        {
            SoundEffectInstance first = null;
            F.Do(() => first = GameCore.Core.sndMgr.PlaySound("blip1", false, 0.15f));
            F.RunUntil(() => first.State == SoundState.Stopped);
            F.Do(() =>
            {
                // The checks run in the same Do as this play, so the finished instance must
                // already be removed and disposed without another frame passing.
                SoundEffectInstance next = GameCore.Core.sndMgr.PlaySound("blip1", false, 0.15f);
                Assert.DoesNotContain(first, GameCore.Core.sndMgr.SoundInstances.Keys);
                Assert.True(first.IsDisposed);
                Assert.Contains(next, GameCore.Core.sndMgr.SoundInstances.Keys);
            });
        }
    }
}
