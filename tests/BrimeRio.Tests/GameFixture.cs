using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using BrimeRio.Gamestate.FSM;
using BrimeRio.Managers;
using BrimeRio.UI;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BrimeRio.Tests
{
    /// <summary>
    /// One GameCore for the whole test run, running its own loop on a thread of its own (GameCore.Core
    /// and the managers are static, and the window belongs to the thread that made it). The tests hand
    /// their steps to the loop, which runs them between frames.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        private readonly ConcurrentQueue<Action> Work = new ConcurrentQueue<Action>();
        public GameCore Game;

        // The test player is signed in to the Steam stand-in, whose chat is the game's standard input
        public const ulong PlayerID = 76561198000000001;
        public readonly ChatInput SteamChat = new ChatInput();

        public GameFixture()
        {
            Assembly.SetEntryAssembly(typeof(GameCore).Assembly);
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Environment.SetEnvironmentVariable("STEAM_USER_ID", PlayerID.ToString());
            Environment.SetEnvironmentVariable("STEAM_USER_NAME", "Tester");
            Console.SetIn(SteamChat);
            using (ManualResetEventSlim made = new ManualResetEventSlim())
            {
                new Thread(() =>
                {
                    Game = new GameCore();
                    Game.Components.Add(new Driver(Game, Work));
                    made.Set();
                    Game.Run();
                }) { IsBackground = true }.Start();
                made.Wait();
            }
            RunUntil(() => Texts().Contains("Play Multiplayer!"), 30);
        }

        private class Driver : Microsoft.Xna.Framework.GameComponent
        {
            private readonly ConcurrentQueue<Action> Work;

            public Driver(Microsoft.Xna.Framework.Game game, ConcurrentQueue<Action> work) : base(game)
            {
                Work = work;
            }

            public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
            {
                Action action;
                while (Work.TryDequeue(out action))
                    action();
            }
        }

        /// <summary>
        /// Runs the action on the game's thread, between two frames.
        /// </summary>
        public void Do(Action action)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Work.Enqueue(() => { try { action(); } catch (Exception e) { error = e; } done.Set(); });
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "the game loop stopped");
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Lets the game run until the condition holds (read on the game's thread), failing after the time given.
        /// </summary>
        public void RunUntil(Func<bool> condition, double seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            bool met = false;
            while (!met)
            {
                Assert.True(DateTime.Now < end, "the game did not get there in " + seconds + " s");
                Do(() => met = condition());
                Thread.Sleep(10);
            }
        }

        public void Run(double seconds)
        {
            Thread.Sleep(TimeSpan.FromSeconds(seconds));
        }

        /// <summary>
        /// Every element under the GUI root, depth first.
        /// </summary>
        public List<Base> Elements()
        {
            List<Base> all = new List<Base>();
            Collect(GameCore.Core.guiMgr.Root, all);
            return all;
        }

        private static void Collect(Base element, List<Base> all)
        {
            foreach (Base child in element.GetChildren().ToArray())
            {
                all.Add(child);
                Collect(child, all);
            }
        }

        public List<string> Texts()
        {
            List<string> texts = new List<string>();
            foreach (Base element in Elements())
                if (element is Label && ((Label)element).GetText() != null)
                    texts.Add(((Label)element).GetText());
            return texts;
        }

        public Button FindButton(string label)
        {
            foreach (Base element in Elements())
                if (element is Button && ((Button)element).GetLabel() != null && ((Button)element).GetLabel().GetText() == label)
                    return (Button)element;
            return null;
        }

        /// <summary>
        /// Moves the mouse onto the button with that label, presses and releases the left button.
        /// </summary>
        public void Click(string label)
        {
            Do(() =>
            {
                Button button = FindButton(label);
                Assert.True(button != null, "no button " + label);
                button.MakeMouseEnter();
                button.MousePress(MouseButtons.LeftButton);
                button.MouseRelease(MouseButtons.LeftButton);
            });
        }

        /// <summary>
        /// Raises one of the input controller's events, as a key press or a turn of the wheel does.
        /// </summary>
        public void Raise(string evt, object arg)
        {
            Do(() => ((Delegate)typeof(InputController).GetField(evt, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameCore.Core.inputMgr)).DynamicInvoke(arg));
        }

        /// <summary>
        /// Types the keys into the first text entry, as a player who clicked it does.
        /// </summary>
        public void Type(params Keys[] keys)
        {
            Do(() =>
            {
                TextEntry entry = (TextEntry)Elements().Find(e => e is TextEntry);
                entry.GainFocus();
                foreach (Keys key in keys)
                    entry.KeyPress(key);
            });
        }

        /// <summary>
        /// From the main menu: Play Multiplayer!, Host!, and on to the lobby.
        /// </summary>
        public void HostLobby()
        {
            Click("Play Multiplayer!");
            Click("Host!");
            RunUntil(() => FindButton("Ready!") != null && GameCore.Core.stateMgr.Get<LobbyMenuHost>().Avatars.GetChildren().Count == 1);
        }

        /// <summary>
        /// Hosts alone, gets ready and waits for the launch.
        /// </summary>
        public void HostGame()
        {
            HostLobby();
            Click("Ready!");
            RunUntil(() => Global_Core.INGAME && Global_Core.IsHosting, 10);
        }

        /// <summary>
        /// Back to the main menu, as at a fresh start.
        /// </summary>
        public void MainMenu()
        {
            Do(() =>
            {
                // A game has no way back to the menu but a lost connection: its server is stopped here
                if (Global_Core.INGAME && Global_Core.IsHosting)
                    Global_Core.GameServer.Stop();
                GameCore.Core.stateMgr.Deactivate<OptionsMenu>();
                GameCore.Core.stateMgr.FSMTransist<BrimeRio.Gamestate.MainMenu>();
            });
            RunUntil(() => FindButton("Play Multiplayer!") != null);
        }

        public void Dispose()
        {
            Do(() => Game.Exit());
        }
    }

    public class ChatInput : TextReader
    {
        private readonly BlockingCollection<string> Lines = new BlockingCollection<string>();

        public void Say(string line)
        {
            Lines.Add(line);
        }

        public override string ReadLine()
        {
            return Lines.Take();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
