/*
 * Runs the client side of the multiplayer lobby. On activation it sets up drawing and the avatar
 * canvas, and unless IsHost is set it connects to HostIP on port 31115. Connecting shows the lobby
 * controls and sends a join packet with the local Steam ID. Incoming packets then fill or clear
 * five player slots, tint the avatar holders by ready state, apply the shared random seed, add
 * chat lines and update ping icons. A launch packet registers the players and, for a non-host,
 * hands the live connection to IngameClient. Think pumps the client each frame, and OnDeactivate
 * closes the connection unless it was handed over.
 */
using BrimeRio.Entities;
using BrimeRio.Managers;
using BrimeRio.Networking;
using BrimeRio.Networking.Packets;
using BrimeRio.Steam;
using BrimeRio.UI;
using Lidgren.Network;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Diagnostics;

namespace BrimeRio.Gamestate.FSM
{
    /// <summary>
    /// IsHost and HostIP must be set before activation: OnActivate reads IsHost to decide whether
    /// to connect, and ConnectToServer reads HostIP.
    /// </summary>
    public class LobbyMenuClient : IState, IRenderable
    {
        public SpriteFont BigFont;

        /// <summary>
        /// When true, OnActivate skips connecting and OnConnect skips ShowMenu. A PlayerJoin also
        /// triggers a seed broadcast, and LaunchGame goes to IngameHost instead of IngameClient.
        /// </summary>
        public bool IsHost = false;
        /// <summary>
        /// Keeps the connecting text and animation on screen in Render until ShowMenu or a failed
        /// connect clears it.
        /// </summary>
        public bool IsConnecting = false;
        /// <summary>
        /// Set in GameClient_OnConnect and cleared in OnDeactivate; while true, Render draws the
        /// ping readout and the avatar canvas.
        /// </summary>
        public bool IsConnected = false;
        protected Player[] Players;
        string Txt;

        public string HostIP;

        /// <summary>
        /// Set only on the non-host launch path, so OnDeactivate keeps alive the connection that
        /// IngameClient now uses.
        /// </summary>
        protected bool IsLaunching = false;

        protected GameCore G { get { return GameCore.Core; } }

        private SpriteBatch spriteBatch;
        public SpriteBatch batch
        {
            get { return spriteBatch; }
            private set { spriteBatch = value; }
        }

        private Client<GamePackets> gameClient;
        public Client<GamePackets> GameClient
        {
            get { return gameClient; }
            private set { gameClient = value; }
        }

        private Canvas avatars;
        public Canvas Avatars
        {
            get { return avatars; }
            set { avatars = value; }
        }

        private Chat theChat;
        public Chat TheChat
        {
            get { return theChat; }
            set { theChat = value; }
        }

        private Image[] avatarHolders;
        public Image[] AvatarHolders
        {
            get { return avatarHolders; }
            set { avatarHolders = value; }
        }

        public virtual void OnActivate()
        {
            batch = new SpriteBatch(G.GraphicsDevice);

            IsLaunching = false;

            IsConnecting = true;
            // Starts each lobby visit with an empty player manager before any join packets are
            // handled.
            PlayerManager.ClearPlayers();
            Avatars = new Canvas();
            Avatars.SetPos(0, 0);
            Avatars.SetSize(Global_Core.ScrW(), Global_Core.ScrH());
            Avatars.SetParent(G.guiMgr.Root);


            BigFont = ContentController.Fonts["TitleFont_m"];
            // The guard registers the animation only once, so activating the lobby again does not
            // add it a second time.
            if (!AnimController.HasAnim("GabeN"))
                AnimController.AddAnim("GabeN", 0.07f, 11, 0, true, true);
            if (!IsHost)
                ConnectToServer();

            // Five slots. Slot index i sets the avatar x (239 + i*68) in CreatePlayer and the
            // holder x (235 + i*68) in ShowMenu, so slot 4 sits at 511 and 507.
            Players = new Player[5];
            AvatarHolders = new Image[5];

        }


        public void ConnectToServer()
        {
            try
            {
                // If Connect throws, the catch below returns to the main menu. A failure reported
                // later arrives through GameClient_OnDisconnect instead, which is why that handler
                // rewrites the no-response reason.
                GameClient = Client<GamePackets>.Connect(HostIP, 31115, G.pkMgr, "SteamWare");
                GameClient.OnConnect += GameClient_OnConnect;
                GameClient.OnDisconnect += GameClient_OnDisconnect;
                GameClient.OnPacket += GameClient_OnPacket;
            }
            catch
            {
                // Resets both flags so Render stops showing the connecting screen before the state
                // changes.
                IsConnecting = false;
                IsConnected = false;
                AnnouncerManager.AddAnnnouncement("[color:#FF0000]Disconnected[/color] : Server Not Found!", "exclamation", 2f);
                G.stateMgr.FSMTransist<MainMenu>();
            }
        }

        /// <summary>
        /// The join packet goes out only after the connection is up, and IsConnected is set first
        /// so Render starts showing ping and avatars.
        /// </summary>
        private void GameClient_OnConnect()
        {
            if (!IsHost)
                ShowMenu();
            PlayerJoin join = new PlayerJoin();
            join.ID = SteamStart.SteamID;
            IsConnected = true;
            GameClient.SendPacket(join, NetDeliveryMethod.ReliableOrdered);
        }

        /// <summary>
        /// Builds the UI and Player for slot I. The 56-pixel avatar at x 239 + I*68 sits 4 pixels
        /// inside the 64-pixel holder at 235 + I*68, so it is centred. If no avatar texture is
        /// found, the image is left untextured.
        /// </summary>
        private Player CreatePlayer(int I, ulong ID, bool Ready)
        {
            Image avatar = new Image(Avatars);

            Texture2D texture = CreateAvatars.GetAvatar(ID);

            avatar.SetSize(56, 56);
            if(texture != null)
                avatar.SetTexture2D(texture);
            avatar.SetPos(239 + (I * 68), 264);

            Ping pingIcon = new Ping(null);
            pingIcon.SetPos(283 + (I * 68), 308);
            // The icon starts at 255 until a PingPacket for this player arrives.
            pingIcon.RecievePing(255);

            Player player = new Player(ID, texture);
            player.AvatarUI = avatar;
            player.IsReady = Ready;
            player.PingUI = pingIcon;
            // A player whose ID equals the local Steam ID becomes PlayerManager.LocalPlayer, which
            // RemovePlayer clears again.
            if (ID == SteamStart.SteamID)
                PlayerManager.LocalPlayer = player;
            return player;
        }

        /// <summary>
        /// Detaches the slot's UI and local-player link but leaves the array entry alone; the
        /// caller nulls Players[I] afterwards.
        /// </summary>
        private void RemovePlayer(int I)
        {
            if (Players[I].PingUI != null)
                Players[I].PingUI.Remove();
            if (Players[I].AvatarUI != null)
                Players[I].AvatarUI.Remove();

            if (Players[I] == PlayerManager.LocalPlayer)
                PlayerManager.LocalPlayer = null;
        }

        /// <summary>
        /// Each packet type is tested with its own if, so one packet runs at most the branch
        /// matching its runtime type.
        /// </summary>
        private void GameClient_OnPacket(BasePacket obj)
        {
            if (obj is PlayerJoin)
            {
                var join = (obj as PlayerJoin);
                // Takes the first empty slot. If all five are full, the join is silently dropped,
                // but the ready tints are still refreshed.
                for(int i = 0; i < this.Players.Length; i++)
                {
                    if (Players[i] == null)
                    {
                        Players[i] = CreatePlayer(i, join.ID, join.Ready);
                        break;
                    }

                }

                UpdatePlayerReady();

                // The host sends its seed again on every join, so each newcomer receives the
                // current value.
                if (IsHost)
                {
                    SyncSeed seed = new SyncSeed();
                    seed.SEED = Global_Core.SEED;
                    GameClient.SendPacket(seed, NetDeliveryMethod.ReliableOrdered);
                }
            }

            if (obj is PlayerLeave)
            {
                var leave = (obj as PlayerLeave);
                // Clears only the first slot with a matching ID. The gap it leaves is reused by
                // the next join, because joins take the first null slot.
                for (int i = 0; i < this.Players.Length; i++)
                {
                    if (Players[i] != null)
                        if (Players[i].ID == leave.ID)
                        {
                            RemovePlayer(i);
                            Players[i] = null;
                            break;
                        }
                }

                UpdatePlayerReady();
            }

            if (obj is SyncSeed)
            {
                var seed = (obj as SyncSeed);
                // Reseeding the global Random with the shared seed lets every peer draw the same
                // sequence.
                Global_Core.Global_Random = new Random(seed.SEED);
                Global_Core.SEED = seed.SEED;
            }

            if (obj is PlayerReady)
            {
                var ready = (obj as PlayerReady);
                for (int i = 0; i < this.Players.Length; i++)
                {
                    if (Players[i] != null)
                        if (Players[i].ID == ready.ID)
                        {
                            Players[i].IsReady = ready.Ready;
                            break;
                        }
                }
                UpdatePlayerReady();
            }

            if (obj is LaunchGame)
            {
                // Every occupied slot is registered with PlayerManager before either transition,
                // so the in-game state starts with the lobby's players.
                for (int i = 0; i < this.Players.Length; i++)
                {
                    if (Players[i] != null)
                    {
                        PlayerManager.CreatePlayer(Players[i]);
                    }
                }

                if (IsHost)
                {
                    G.stateMgr.Deactivate<MenuBackground>();

                    G.stateMgr.FSMTransist<IngameHost>();
                }
                else
                {
                    // Clears the GUI and sets IsLaunching before the handover. The transition then
                    // leaves the connection open.
                    G.guiMgr.Root.Clear();
                    G.stateMgr.Deactivate<MenuBackground>();
                    Avatars.Clear();
                    IsLaunching = true;

                    var launch = G.stateMgr.Get<IngameClient>();
                    launch.GameClient = GameClient;
                    // The disconnect and packet handlers move from this lobby to IngameClient, so
                    // later packets are not handled twice. OnConnect stays subscribed until
                    // OnDeactivate removes it.
                    launch.GameClient.OnDisconnect -= GameClient_OnDisconnect;
                    launch.GameClient.OnPacket -= GameClient_OnPacket;
                    launch.GameClient.OnDisconnect += G.stateMgr.Get<IngameClient>().GameClient_OnDisconnect;
                    launch.GameClient.OnPacket += G.stateMgr.Get<IngameClient>().GameClient_OnPacket;

                    G.stateMgr.FSMTransist<IngameClient>();
                }
            }

            if (obj is ChatPackage)
            {
                var chat = (obj as ChatPackage);
                // Chat that arrives before ShowMenu has created the chat box is dropped.
                if (TheChat != null)
                    TheChat.AddChat(chat.Chat, new Color(chat.R, chat.G, chat.B));
            }

            if (obj is PingPacket)
            {
                var pinger = (obj as PingPacket);
                for (int i = 0; i < this.Players.Length; i++)
                {
                    if (Players[i] != null)
                        if (Players[i].ID == pinger.ID)
                        {
                            if (Players[i].PingUI != null)
                            {
                                Players[i].PingUI.RecievePing(pinger.Ms);

                                // Only the local player's ping is stored in Global_Core.ThePing,
                                // which Render shows as "Ping : n".
                                if (Players[i].ID == SteamStart.SteamID)
                                    Global_Core.ThePing = pinger.Ms;
                            }
                        }
                }
            }
        }

        private void GameClient_OnDisconnect(string reason)
        {
            // An exact string match replaces that one no-response reason with a shorter message;
            // any other reason is shown unchanged.
            if(reason == "Failed to establish connection - no response from remote host")
                reason = "Server Not Found!";
            AnnouncerManager.AddAnnnouncement("[color:#FF0000]Disconnected[/color] : "+reason, "exclamation", 2f);
            G.stateMgr.FSMTransist<MainMenu>();
        }

        /// <summary>
        /// Builds the lobby controls: five grey holders, the chat box, the chat entry and the Ready
        /// and Leave buttons. Clearing IsConnecting first stops Render drawing the connecting
        /// animation.
        /// </summary>
        protected void ShowMenu()
        {
            IsConnecting = false;

            for (int i = 0; i < this.AvatarHolders.Length; i++)
            {
                // Holders are created without a parent, not on the Avatars canvas;
                // UpdatePlayerReady later only recolours them.
                Image image = new Image(null);
                image.SetTexture("avatar_holder");
                image.SetSize(64, 64);
                image.SetColor(new Color(93, 97, 109));
                image.SetPos(235 + (i * 68), 260);

                this.AvatarHolders[i] = image;
            }


            // One ChatPackage and one PlayerReady are created here and captured by the handlers
            // below, so each send reuses the same object.
            ChatPackage chat = new ChatPackage();

            // Ready Shitstuff
            PlayerReady ready = new PlayerReady();
            // Because the same captured object is reused, the toggled Ready value carries over
            // from one press to the next.
            ready.ID = SteamStart.SteamID;


            TheChat = new Chat(null);
            TheChat.SetSize(525, 40);
            TheChat.SetFont("ButtonFont");
            // Centres the 525-wide chat box, for example (1280 - 525) / 2 = 377 on a 1280-wide
            // screen.
            TheChat.SetPos((Global_Core.ScrW() - 525) / 2, 335);
            TheChat.SetMaxChat(6);
            TheChat.Spawn();

            TextEntry lbl = new TextEntry(null);
            lbl.SetSize(425, 40);
            lbl.SetBangSound("button1");
            lbl.SetSlide(new Vector2((Global_Core.ScrW() - 425) / 2, 1000), new Vector2((Global_Core.ScrW() - 425) / 2, 500), Vector2.Zero, Vector2.Zero, 0.6f);
            lbl.SetFont("ButtonFont");
            lbl.SetTexture(ContentController.GUI["Button_White"]);
            lbl.AllowPaste(false);
            // Prefixes the text with the local Steam name. It sends only when a client exists and
            // the text is not empty, but clears the entry either way.
            lbl.EnterText += delegate ()
            {
                chat.Chat = SteamUtil.GetSteamName(SteamStart.SteamID) + " : " + lbl._Text;
                chat.ID = SteamStart.SteamID;
                chat.R = 1;
                chat.G = 1;
                chat.B = 1;
                if (GameClient != null)
                    if (lbl._Text != "")
                    {
                        GameClient.SendPacket(chat, NetDeliveryMethod.ReliableOrdered);
                        TheChat.ScrollToNewest();
                    }
                lbl.SetText("");
            };

            Button BReady = new Button(null);
            BReady.SetImage("Button_White_small", Color.Black);
            BReady.SetSize(212, 40);
            BReady.SetBangSound("button2");
            BReady.SetSlide(new Vector2(Global_Core.ScrW() + 212, 550), new Vector2((Global_Core.ScrW()) / 2, 550), Vector2.Zero, Vector2.Zero, 0.6f);
            BReady.SetLabel("Ready!", "ButtonFont", Color.Black, Alignment.BottomLeft);
            BReady.MouseEnter += delegate (Base sender)
            {
                (sender as Button).SetImage("Button_White_small", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f, false);
            };
            BReady.MouseLeave += delegate (Base sender)
            {
                (sender as Button).SetImage("Button_White_small", Color.Black);
            };
            BReady.Pressed += delegate (Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White_small", Color.Green);
            };
            // Flips the ready state, then relabels the button with the opposite action: once
            // ready, it reads "Not Ready!". The holder tint changes only through
            // UpdatePlayerReady, which runs when a PlayerReady packet arrives.
            BReady.Released += delegate (Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White_small", Color.Red);
                ready.Ready = !ready.Ready;
                if (ready.Ready)
                    BReady.SetLabel("Not Ready!", "ButtonFont", Color.Black, Alignment.BottomLeft);
                else
                    BReady.SetLabel("Ready!", "ButtonFont", Color.Black, Alignment.BottomLeft);
                if (GameClient != null)
                    GameClient.SendPacket(ready, NetDeliveryMethod.ReliableOrdered);
            };

            Button ExtB = new Button(null);
            ExtB.SetImage("Button_White_small", Color.Black);
            ExtB.SetSize(212, 40);
            ExtB.SetBangSound("button2");
            ExtB.SetSlide(new Vector2(-425, 550), new Vector2((Global_Core.ScrW() - 425) / 2, 550), Vector2.Zero, Vector2.Zero, 0.6f);
            ExtB.SetLabel("Leave", "ButtonFont", Color.Black, Alignment.BottomLeft);
            ExtB.MouseEnter += delegate (Base sender)
            {
                (sender as Button).SetImage("Button_White_small", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f, false);
            };
            ExtB.MouseLeave += delegate (Base sender)
            {
                (sender as Button).SetImage("Button_White_small", Color.Black);
            };
            ExtB.Pressed += delegate (Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White_small", Color.Green);
            };
            // Removes both buttons and transitions to MainMenu.
            ExtB.Released += delegate (Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White_small", Color.Red);
                BReady.Remove();
                ExtB.Remove();
                G.stateMgr.FSMTransist<MainMenu>();
            };

        }

        /// <summary>
        /// Recolours holder i by slot i: blue for a ready player, the default grey for a player who
        /// is not ready or an empty slot. It indexes every holder, so it expects ShowMenu to have
        /// filled AvatarHolders.
        /// </summary>
        public void UpdatePlayerReady()
        {
            for (int i = 0; i < Players.Length; i++)
            {
                if (Players[i] != null)
                {
                    var alive = Players[i].IsReady;
                    if (alive)
                        AvatarHolders[i].SetColor(new Color(1, 171, 254));
                    else
                        AvatarHolders[i].SetColor(new Color(93, 97, 109));
                }
                else
                    AvatarHolders[i].SetColor(new Color(93, 97, 109));
            }
        }



        /// <summary>
        /// Clears the GUI and unhooks this state's handlers. The disconnect is skipped when
        /// IsLaunching is set, and the sprite batch made in OnActivate is disposed.
        /// </summary>
        public virtual void OnDeactivate()
        {
            G.guiMgr.Root.Clear();
            IsConnected = false;
            if (GameClient != null)
            {
                if(!IsLaunching)
                    GameClient.Disconnect();
                GameClient.OnConnect -= GameClient_OnConnect;
                GameClient.OnDisconnect -= GameClient_OnDisconnect;
                GameClient.OnPacket -= GameClient_OnPacket;
                GameClient = null;
            }
            batch.Dispose();
        }

        /// <summary>
        /// The client is pumped only while one exists; it is null before connecting and after
        /// OnDeactivate.
        /// </summary>
        public virtual void Think(float delta)
        {
            if (GameClient != null)
                GameClient.Update();
        }

        Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Draws only in the post-GUI stage. The status text is centred on (ScrW, ScrH + 100) / 2,
        /// which puts it 50 pixels below the screen centre. The animation frame is drawn at half
        /// size and centred horizontally at y 370.
        /// </summary>
        public virtual void Render(RenderStage stage)
        {
            if (stage == RenderStage.POSTGUI)
            {
                if (IsHost)
                    Txt = "Creating Server..";
                else
                    Txt = "Connecting to the Server..";

                if (IsConnecting)
                {
                    Vector2 size = new Vector2(Global_Core.ScrW(), Global_Core.ScrH() + 100) / 2 - BigFont.MeasureString(Txt) / 2;
                    batch.Begin();
                    batch.DrawString(BigFont, Txt, size, Color.Black);

                    Texture2D texture = AnimController.GetTexture("GabeN");

                    batch.Draw(texture, new Rectangle((Global_Core.ScrW() - texture.Width / 2) / 2, 370, texture.Width / 2, texture.Height / 2), Color.White);
                    batch.End();
                }

                if (IsConnected)
                {
                    batch.Begin();
                    batch.DrawString(ContentController.Fonts["ButtonFont"], "Ping : " + Global_Core.ThePing, new Vector2(5, 27), Color.Black);
                    batch.End();

                    // The avatar canvas is drawn here with this batch, after the ping text.
                    Avatars.Render(batch);
                }
            }
        }
    }
}
