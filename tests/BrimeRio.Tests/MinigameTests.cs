/*
 * Plays single minigames in a hosted game where the local player is the only one, and checks the
 * host's verdict on it. The constructor reuses a game that is already hosted and running rounds,
 * so the tests in this class share one match. Play narrows the minigame list to a single ID until
 * that game is drawn, then records the player's win and loss totals and waits for the round clock.
 * Each test then does the winning or losing action, and Verdict waits for those totals to change
 * and reads which one grew.
 */
using System.Collections.Generic;
using BrimeRio.Entities;
using BrimeRio.Managers;
using BrimeRio.MiniGames;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BrimeRio.Tests
{
    /// <summary>
    /// xUnit runs the classes of the "Game" collection one at a time.
    /// </summary>
    [Collection("Game")]
    public class MinigameTests
    {
        private readonly GameFixture F;
        private Player Me;
        /// <summary>
        /// Totals taken by Play just before the clock starts, and compared by Verdict.
        /// </summary>
        private float Wins, Losses;

        public MinigameTests(GameFixture fixture)
        {
            F = fixture;
            bool playing = false;
            // When a hosted game with a started clock is already running, a test joins it instead
            // of hosting again.
            F.Do(() => playing = Global_Core.INGAME && Global_Core.IsHosting && MinigameManager.Clk.IsInit);
            if (!playing)
            {
                F.MainMenu();
                F.HostGame();
            }
            F.Do(() => Me = PlayerManager.LocalPlayer);
        }

        // Lets the rounds go on until the host draws that minigame, then waits for its clock to start
        private T Play<T>(string id) where T : BaseMinigame
        {
            BaseMinigame was = null;
            List<string> all = null;
            F.Do(() =>
            {
                was = MinigameManager.CurrentMiniGame;
                all = MinigameManager.MinigameList;
                MinigameManager.MinigameList = new List<string> { id };
                MinigameManager.OLDMINIGAME = "";
            });
            try
            {
                // Requiring a new instance keeps a minigame of the same type that was already
                // running from counting as the drawn one.
                F.RunUntil(() => MinigameManager.CurrentMiniGame is T && MinigameManager.CurrentMiniGame != was, 40);
            }
            finally
            {
                // The full list comes back even if the wait times out, so later rounds draw from
                // all minigames again.
                F.Do(() => MinigameManager.MinigameList = all);
            }
            F.Do(() => { Wins = Me.TotalWins; Losses = Me.TotalLoss; });
            F.RunUntil(() => MinigameManager.Clk.CanLosse, 15);
            T game = null;
            F.Do(() => game = (T)MinigameManager.CurrentMiniGame);
            return game;
        }

        // Waits for the host's verdict on the local player, as the player sees it
        private bool Verdict()
        {
            // Any growth in wins plus losses means the host has judged this round.
            F.RunUntil(() => Me.TotalWins + Me.TotalLoss > Wins + Losses, 20);
            bool won = false;
            F.Do(() =>
            {
                won = Me.TotalWins > Wins;
                // A win shows the player green; a loss shows it as a faint red.
                Assert.Equal(won ? Color.Green : new Color(1f, 0f, 0f, 0.2f), Me.ColorPly);
            });
            return won;
        }

        /// <summary>
        /// Puts the player on the centre of the named entity's collision box.
        /// </summary>
        private void Touch(string entity)
        {
            F.Do(() => Me.Pos = EntitiesManager.GetEntitie(entity).COLLISION.Center.ToVector2());
        }

        [Fact]
        public void RoundsStartWithTheIntroThenDrawAnotherMinigameEachRound()
        {
            string last = null;
            for (int i = 0; i < 3; i++)
            {
                // Each round must bring a minigame whose ID differs from the one before.
                F.RunUntil(() => MinigameManager.CurrentMiniGame != null && MinigameManager.CurrentMiniGame.ID != last, 40);
                string now = null;
                F.Do(() => now = MinigameManager.CurrentMiniGame.ID);
                Assert.NotEqual(last, now);
                last = now;
            }
        }

        [Fact]
        public void DontMoveLosesWhoMoves()
        {
            Play<DontMove>("Dontmove");
            // Moving after the clock has started loses.
            F.Do(() => Me.Pos.X += 7);
            Assert.False(Verdict());
        }

        [Fact]
        public void DontStopMovingLosesWhoStandsStill()
        {
            Play<Move>("Move");
            // Doing nothing is what loses this round.
            Assert.False(Verdict());
        }

        [Fact]
        public void SendTheMessageWinsWithTheWordSaidInSteamChat()
        {
            SendSteam game = Play<SendSteam>("SndMessage");
            string word = null;
            // The word is what follows the title's fixed prefix.
            F.Do(() => word = game.Title.GetText().Substring("Send The Message ".Length));
            F.SteamChat.Say(word);
            Assert.True(Verdict());
        }

        [Fact]
        public void SendTheMessageLosesWithAnotherWord()
        {
            Play<SendSteam>("SndMessage");
            F.SteamChat.Say("notthatword");
            Assert.False(Verdict());
            // Judged on the word, before the clock runs out
            F.Do(() => Assert.True(MinigameManager.Clk.CanLosse));
        }

        [Fact]
        public void WhatIsWrongAnswerLosesAndFloatsOverThePlayer()
        {
            Play<DoMath>("DoMath");
            F.Type(Keys.D9, Keys.D9, Keys.D9, Keys.Enter);
            Assert.False(Verdict());
            F.Do(() => Assert.Contains(ParticleManager.Emiters, e => e.Spec == "999"));
        }

        [Fact]
        public void NumberSequenceRightAnswerWins()
        {
            DoMathNext game = Play<DoMathNext>("DoMathNext");
            string[] seq = null;
            F.Do(() => seq = game.Title.GetText().Split(" , "));
            // The next term is the third number plus the first: a title "3 , 5 , 8" gives 8 + 3 =
            // 11.
            int next = int.Parse(seq[2]) + int.Parse(seq[0]);
            // Each digit becomes its key by offset from D0, so 11 is typed as D1, D1.
            F.Type(System.Array.ConvertAll(next.ToString().ToCharArray(), c => Keys.D0 + (c - '0')));
            F.Type(Keys.Enter);
            Assert.True(Verdict());
        }

        [Fact]
        public void MimicLinkWinsWithTheWholeSequence()
        {
            MimicZ game = Play<MimicZ>("MimicZ");
            Dictionary<string, Keys> keys = new Dictionary<string, Keys> { { "up_mg", Keys.W }, { "left_mg", Keys.A }, { "down_mg", Keys.S }, { "right_mg", Keys.D } };
            // Each entry of Movement indexes a sound name, and each name maps to the key of that
            // direction.
            foreach (int pose in game.Movement)
                F.Raise("OnKeyPress", keys[game.Sound[pose]]);
            Assert.True(Verdict());
        }

        [Fact]
        public void DodgeTheBoxesLosesWhoTouchesACrate()
        {
            Play<DBox>("DodgeBox");
            Touch("ct_1");
            Assert.False(Verdict());
        }

        [Fact]
        public void TouchTheCrateWinsOnTheNamedCrate()
        {
            StandON game = Play<StandON>("StandOn");
            string[] names = { "Red", "Green", "Blue", "Orange" };
            // The colour named in the title picks the crate: "Touch the Blue Crate" gives index 2,
            // so rt_2.
            Touch("rt_" + System.Array.FindIndex(names, n => game.Title.GetText() == "Touch the " + n + " Crate"));
            Assert.True(Verdict());
        }

        [Fact]
        public void GetTheTrophyJudgesTheOtherTrophyTheOppositeWay()
        {
            GetThe game = Play<GetThe>("GetThe");
            string title = game.Title.GetText();
            string[] names = { "Gold", "Silver", "Bronze" };
            int named = System.Array.FindIndex(names, n => title.EndsWith(n + " Trophy"));
            // Touches the trophy after the named one, wrapping round: Gold (0) gives wt_1, Bronze
            // (2) gives wt_0.
            Touch("wt_" + (named + 1) % 3);
            // Touching another trophy wins only when the title says "Don't".
            Assert.Equal(title.StartsWith("Don't "), Verdict());
        }
    }
}
