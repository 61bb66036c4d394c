/*
 * Defines message types that all derive from GamePackets. Each one holds data in private fields
 * behind public get/set properties and has no logic of its own. None declares a constructor, so
 * each gets the implicit parameterless one; a sender creates an instance and then sets properties.
 * Unset numbers stay at zero, bools at false and strings at null. Identifier types differ by
 * packet: ulong in PlayerMove, IsIdle, PlayerFreeze and PlayerKeyPress, string in SpawnEntitie and
 * EntitieMovement, and int in CreateMissile, ProjectData and RemoveProj.
 */
using System.Xml.Serialization;


namespace BrimeRio.Networking.Packets
{
    /// <summary>
    /// Pairs a ulong ID with an X and Y position and an IsTeleport flag. If the sender never sets
    /// the flag, it stays false.
    /// </summary>
    public class PlayerMove : GamePackets
    {
        private ulong id;

        private float x, y;

        private bool isTeleport;

        public ulong ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public float X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        public float Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        public bool IsTeleport
        {
            get { return this.isTeleport; }
            set { this.isTeleport = value; }
        }
    }

    /// <summary>
    /// Holds one int exposed as SEED; a packet sent without setting it carries 0.
    /// </summary>
    public class SyncSeed : GamePackets
    {
        private int seed;

        public int SEED
        {
            set { this.seed = value; }
            get { return this.seed; }
        }



    }

    /// <summary>
    /// Holds only a ulong ID, so anything more a receiver learns comes from the packet's type, not
    /// its data.
    /// </summary>
    public class IsIdle : GamePackets
    {

        private ulong id;

        public ulong ID
        {
            get { return this.id; }
            set { this.id = value; }
        }



    }

    /// <summary>
    /// Because IsFrozen is a bool rather than implied by the type, one packet type can carry both
    /// true and false for the same ID.
    /// </summary>
    public class PlayerFreeze : GamePackets
    {

        private ulong id;

        private bool isFrozen;

        public ulong ID
        {
            set { this.id = value; }
            get { return this.id; }
        }

        public bool IsFrozen
        {
            get { return this.isFrozen; }
            set { this.isFrozen = value; }
        }



    }

    public class PlayerKeyPress : GamePackets
    {

        private ulong id;

        /// <summary>
        /// The button is an int with no range check in its setter, so any int value can be stored.
        /// </summary>
        private int id_button;

        public ulong ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public int ID_BUTTON
        {
            get { return this.id_button; }
            set { this.id_button = value; }
        }



    }

    public class MinigameChatFailed : GamePackets
    {

        private ulong id;

        /// <summary>
        /// Although named for a word, the stored value is an int, not text.
        /// </summary>
        private int saidWord;

        public ulong ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public int Said
        {
            get { return this.saidWord; }
            set { this.saidWord = value; }
        }



    }

    /// <summary>
    /// Holds a single float time; ClockPack carries the same kind of value together with a speed.
    /// </summary>
    public class SetTimer : GamePackets
    {

        private float time;

        public float Time
        {
            get { return this.time; }
            set { this.time = value; }
        }



    }

    /// <summary>
    /// The widest packet here: two strings followed by eleven floats. Every float defaults to 0 and
    /// both strings to null when left unset.
    /// </summary>
    public class SpawnEntitie : GamePackets
    {

        private string texture;

        private string id;

        private float x, y;

        private float sx, sy;

        private float vx, vy;

        /// <summary>
        /// Kept as three separate floats whose setters neither clamp nor validate the values they
        /// store.
        /// </summary>
        private float r, g, b;

        private float life;

        public string Texture { 
            get { return this.texture; }
            set { this.texture = value; }
        }

        public string ID {
            get { return this.id; }
            set { this.id = value; }
        }

        public float X {
            get { return this.x; }
            set { this.x = value; }
        }

        public float Y {
            get { return this.y; }
            set { this.y = value; }
        }

        public float SX {
            get { return this.sx; }
            set { this.sx = value; }
        }

        public float SY {
            get { return this.sy; }
            set { this.sy = value; }
        }

        public float VX {
            get { return this.vx; }
            set { this.vx = value; }
        }

        public float VY {
            get { return this.vy; }
            set { this.vy = value; }
        }

        public float R {
            get { return this.r; }
            set { this.r = value; }
        }

        public float G {
            get { return this.g; }
            set { this.g = value; }
        }

        public float B {
            get { return this.b; }
            set { this.b = value; }
        }

        public float Life {
            get { return this.life; }
            set { this.life = value; }
        }




    }

    /// <summary>
    /// Has no fields, so the packet's type is the only information it carries.
    /// </summary>
    public class StartGame : GamePackets
    {



    }

    /// <summary>
    /// Uses a string ID, as SpawnEntitie does, and pairs a position with a separate X and Y
    /// movement.
    /// </summary>
    public class EntitieMovement : GamePackets
    {

        private string id;

        private float x, y;

        private float movementX, movementY;

        public string ID {
            get { return this.id; }
            set { this.id = value; }
        }

        public float X {
            get { return this.x; }
            set { this.x = value; }
        }

        public float Y {
            get { return this.y; }
            set { this.y = value; }
        }

        public float MovementX
        {
            get { return this.movementX; }
            set { this.movementX = value; }
        }

        public float MovementY
        {
            get { return this.movementY; }
            set { this.movementY = value; }
        }



    }

    /// <summary>
    /// Like StartGame, this has no fields and conveys meaning only through its type.
    /// </summary>
    public class MinigameEnded : GamePackets
    {



    }

    public class CreateMissile : GamePackets
    {

        private int i;

        private string texture_ID;

        private float x, y;

        private float x_r, y_r;

        /// <summary>
        /// A plain float, stored unchanged with no sign or range check.
        /// </summary>
        private float speed;

        public int I {
            get { return this.i; }
            set { this.i = value; }
        }

        public string Texture_ID {
            get { return this.texture_ID; }
            set { this.texture_ID = value; }
        }

        public float X {
            get { return this.x; }
            set { this.x = value; }
        }

        public float Y {
            get { return this.y; }
            set { this.y = value; }
        }

        public float X_R {
            get { return this.x_r; }
            set { this.x_r = value; }
        }

        public float Y_R {
            get { return this.y_r; }
            set { this.y_r = value; }
        }

        public float Speed {
            get { return this.speed; }
            set { this.speed = value; }
        }



    }

    /// <summary>
    /// Pairs a ulong STEAM_ID with a string message. The setter accepts any string, including null
    /// or empty, and an unset message stays null.
    /// </summary>
    public class SteamMessage : GamePackets
    {

        private ulong steamID;

        private string message;

        public ulong STEAM_ID {
            get { return this.steamID; }
            set { this.steamID = value; }
        }

        public string Message {
            get { return this.message; }
            set { this.message = value; }
        }



    }

    public class ProjectData : GamePackets
    {

        private float x, y;

        private int i;

        public float X {
            get { return this.x; }
            set { this.x = value; }
        }

        public float Y {
            get { return this.y; }
            set { this.y = value; }
        }

        public int I {
            get { return this.i; }
            set { this.i = value; }
        }



    }

    /// <summary>
    /// Holds one bool, which stays false unless the sender sets it.
    /// </summary>
    public class MinigameGameRule : GamePackets
    {

        private bool hasWon;

        public bool HasWon
        {
            set { this.hasWon = value; }
            get { return this.hasWon; }
        }



    }

    /// <summary>
    /// Holds a float time alongside a float speed, two values the type stores independently.
    /// </summary>
    public class ClockPack : GamePackets
    {

        private float time;

        private float speed;

        public float Time
        {
            set { this.time = value; }
            get { return this.time; }
        }

        public float Speed
        {
            get { return this.speed; }
            set { this.speed = value; }
        }



    }

    /// <summary>
    /// Holds a ulong STEAM_ID, the same type used in SteamMessage, plus two independent bools.
    /// </summary>
    public class PlayerDt : GamePackets
    {

        private ulong steamID;

        private bool won;

        private bool isChat;

        public ulong STEAM_ID
        {
            get { return this.steamID; }
            set { this.steamID = value; }
        }

        public bool Won
        {
            get { return this.won; }
            set { this.won = value; }
        }

        public bool IsChat
        {
            get { return this.isChat; }
            set { this.isChat = value; }
        }



    }

    /// <summary>
    /// The ID here is an int, unlike the ulong or string IDs of the other packets that expose a
    /// property named ID.
    /// </summary>
    public class RemoveProj : GamePackets
    {

        private int id;

        public int ID {
            get { return this.id; }
            set { this.id = value; }
        }



    }

    /// <summary>
    /// Pairs a ulong Ply_ID with a string Ent_ID, matching the ulong ID type of PlayerMove and the
    /// string ID type of SpawnEntitie.
    /// </summary>
    public class CollidedWith : GamePackets
    {

        private ulong ply_id;

        private string ent_id;

        public ulong Ply_ID {
            get { return this.ply_id; }
            set { this.ply_id = value; }
        }

        public string Ent_ID {
            get { return this.ent_id; }
            set { this.ent_id = value; }
        }



    }

    /// <summary>
    /// Holds one string, which stays null unless the sender sets it.
    /// </summary>
    public class MinigamePack : GamePackets
    {

        private string id_minigame;

        public string ID_MINIGAME {
            get { return this.id_minigame; }
            set { this.id_minigame = value; }
        }



    }

}
