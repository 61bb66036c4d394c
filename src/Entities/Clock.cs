/*
 * Drives the on-screen bomb countdown for a minigame round. StartClock stores the total and the
 * end delay; after a start delay, StartAll has the host send a ClockPack. The host's timer then
 * counts down, and each ClockPack that comes back is fed into SyncTime. SyncTime plays countdown
 * sounds, arms CanLosse and, once the time drops below one, schedules ShutDown to close the
 * minigame. InitClock must run before Render, which uses the textures and fonts it loads;
 * ShutDownClk removes the two fire emitters InitClock adds.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.Managers;
using Microsoft.Xna.Framework;
using BrimeRio.Networking.Packets;
using BrimeRio.MiniGames;
using BrimeRio.Entities.Particles;
using Lidgren.Network;
namespace BrimeRio.Entities
{
    public class Clock
    {
        private Texture2D bomb;
        private Texture2D THoly;
        private SpriteFont font;
        private SpriteFont font2;

        public bool IsInit = false;
        private bool Enabled = false;
        public bool CanLosse = false;
        /// <summary>
        /// Last seconds value received through SyncTime; Render and GetTime read it.
        /// </summary>
        private float Time;
        /// <summary>
        /// Seconds to wait after the count ends before ShutDown runs.
        /// </summary>
        private float Del;
        private Timer DelTim;
        public Color BmbCol;
        public float Tot;

        public void InitClock()
        {
            THoly = ContentController.Textures["holy"];
            bomb = ContentController.Textures["bomb"];
            font = ContentController.Fonts["BombFont"];
            font2 = ContentController.Fonts["Intro_s"];
            IsInit = true;
            CanLosse = false;
            BmbCol = Color.White;

           // Both fire emitters are placed near the bomb's bottom-right spot and are keyed by
           // name, so ShutDownClk can remove them.
           ParticleManager.AddEmiter("emiter_fire_1", new Particle.Settings(20, 10, Color.Red, 2, new Vector2(4f, -20f), 10, 20, false, BlendState.Additive), ContentController.Particles["fire_particle"], new Vector2(Global_Core.ScrW() - bomb.Width+20, Global_Core.ScrH() - 100), 1f, false, false, "");
            ParticleManager.AddEmiter("emiter_fire_2", new Particle.Settings(20, 10, Color.Orange, 2, new Vector2(4f, -22f), 10, 20, false, BlendState.Additive), ContentController.Particles["fire_particle"], new Vector2(Global_Core.ScrW() - bomb.Width+20, Global_Core.ScrH() - 100), 1f, false, false, "");


        }
        public void ShutDownClk()
        {
            ParticleManager.RemoveEmiter("emiter_fire_1");
            ParticleManager.RemoveEmiter("emiter_fire_2");
        }
        public void SetTime(float Tim)
        {

            // The host only overwrites its countdown value with this; its running timer keeps its
            // interval.
            SetTimer sTimer = new SetTimer();
            sTimer.Time = Tim;
            Global_Core.GameClient.SendPacket(sTimer, NetDeliveryMethod.ReliableOrdered);
        }
        public void StartClock(float StartDelay, float TotalTime, float Delay)
        {
            Del = Delay;
            Tot = TotalTime;
            Enabled = true;
            CanLosse = false;
            // Enabled is set now so that SyncTime accepts ClockPacks once StartAll makes the host
            // start counting.
            Timer.Simple(StartDelay, StartAll);
        }

        public bool AllowedToLosse()
        {
            return CanLosse;
        }

        public void StartAll()
        {

            if (Global_Core.IsHosting)
            {
                ClockPack cl = new ClockPack();
                // Speed is the interval between host countdown ticks. Totals above five tick once
                // a second, and shorter ones tick faster as Speed = Tot / 5, e.g. Tot 3 gives 0.6
                // s per tick.
                if (Tot > 5)
                {
                    cl.Speed = 1f;
                }
                else
                {
                    cl.Speed = Tot / 5f;
                }
                cl.Time = Tot;
                Global_Core.GameClient.SendPacket(cl, NetDeliveryMethod.ReliableOrdered);
            }
        }

        public void SyncTime(float Time)
        {
            if (Enabled)
            {
                // The first sync of a round arms losing and clears the local idle flag.
                if (!CanLosse)
                {
                    CanLosse = true;
                    PlayerManager.LocalPlayer.HasIdle = false;
                }
                this.Time = Time;
                // Rounded values 1 to 5 each play a matching countdown sound. Math.Round uses
                // banker's rounding, so 0.5 rounds to 0 and falls through to the end branch.
                if (Math.Round(Time, 0) > 0 && Math.Round(Time, 0) < 6)
                {
                    GameCore.Core.sndMgr.PlaySound("countdown_dos_sec" + Math.Round(Time, 0).ToString(), false, 0.7f, true);
                }
                else if (Time < 1)
                {
                    // A time below one ends the round: later syncs are ignored, losing is
                    // disarmed, and ShutDown runs Del seconds later. Only the host announces the
                    // end.
                    Enabled = false;
                    DelTim = Timer.Simple(Del, ShutDown);
                    CanLosse = false;
                    if (Global_Core.IsHosting) MinigameManager.SendGameEnded();
                }
            }
        }
        public float GetTime()
        {
            return Time;
        }
        public void ShutDown()
        {
            // After closing, the host also calls SendRandomGamemode.
            MinigameManager.CloseMinigame();
            if (Global_Core.IsHosting) MinigameManager.SendRandomGamemode();
        }
        public void Render(SpriteBatch batch)
        {
            // Two additive copies of the glow texture spin in opposite directions around their
            // centre, behind the bomb.
            batch.Begin(SpriteSortMode.Immediate, BlendState.Additive);
            batch.Draw(THoly, new Rectangle(Global_Core.ScrW() - bomb.Width + 50, Global_Core.ScrH() - bomb.Height + 80, THoly.Width, THoly.Height), null, new Color(1f , .7f , 0f , 0.5f), -Global_Core.Rot, new Vector2(THoly.Width / 2, THoly.Height / 2), SpriteEffects.None, 0);
            batch.Draw(THoly, new Rectangle(Global_Core.ScrW() - bomb.Width + 50, Global_Core.ScrH() - bomb.Height + 80, THoly.Width, THoly.Height), null, new Color(1f , .7f , 0f , 0.5f), Global_Core.Rot, new Vector2(THoly.Width / 2, THoly.Height / 2), SpriteEffects.None, 0);
            batch.End();
            batch.Begin();

            
            batch.Draw(bomb, new Rectangle(Global_Core.ScrW() - bomb.Width, Global_Core.ScrH() - bomb.Height, bomb.Width, bomb.Height), BmbCol);
            // Digits appear only for rounded times 1 to 5. Otherwise "Hold" shows while losing is
            // disarmed, that is before the first sync and after the end, and nothing shows for
            // larger times.
            if (Math.Round(Time, 0) > 0 && Math.Round(Time, 0) < 6)
            {
                batch.DrawString(font, Math.Round(Time, 0).ToString(), new Vector2(Global_Core.ScrW() - 48, Global_Core.ScrH() - 103), Color.Black);
            }
            else if (!CanLosse)
            {
                batch.DrawString(font2, "Hold", new Vector2(Global_Core.ScrW() - 65, Global_Core.ScrH() - 65), Color.Black);
            }
            batch.End();
        }

    }
}
