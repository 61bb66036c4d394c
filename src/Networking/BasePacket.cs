/*
 * Turns a packet into bytes by walking the public properties of the concrete class with reflection
 * and writing each supported type in turn. Deserialise reads the fields back in the same walk, so
 * sender and receiver must use the same packet class with the same properties in the same order. A
 * property of any other type, such as an enum, is neither written nor read. Types that implement
 * INetworkable write and read themselves.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;

namespace BrimeRio.Networking
{
    /// <summary>
    /// A type that writes and reads itself inside a packet.
    /// </summary>
    public interface INetworkable
    {
        void ToPacket(BinaryWriter writer);
        void FromPacket(BinaryReader reader);
    }

    /// <summary>
    /// A base packet which contains information abot serialising and deserialising the packet when sending and recieving.
    /// </summary>
    public abstract class BasePacket
    {

        /// <summary>
        /// Serialise object and all variables inside of it.
        /// Can convert anything from Byte to Byte array and GameSystems
        /// </summary>
        /// <returns>A byte array containing all the data from this class</returns>
        public virtual byte[] Serialise()
        {
            using (MemoryStream MS = new MemoryStream())
            {
                BinaryWriter BW = new BinaryWriter(MS);

                Type InterType = this.GetType();
                // The property order from GetProperties sets the byte layout; both sides rely on
                // getting the same order.
                PropertyInfo[] Props = InterType.GetProperties();

                foreach (PropertyInfo P in Props)
                {
                    // get the options and type.
                    object value = P.GetValue(this, null);
                    // Matching uses the exact declared type, so at most one branch below applies
                    // to each property.
                    Type underlyingType = P.PropertyType;

                    // convert to a byte array
                    if (underlyingType == typeof(byte)) BW.Write((byte)value);

                    if (underlyingType == typeof(byte[]))
                    {
                        byte[] data = (byte[])value; // cast value to byte array
                        // A null array and an empty array both go out as a length of 0, and both
                        // come back as null.
                        if (data == null) BW.Write(0);
                        else
                        {
                            BW.Write(data.Length);
                            BW.Write(data, 0, data.Length);
                        }    
                    }
                    if (underlyingType == typeof(int)) BW.Write((int)value);
                    // A null string is sent as an empty one. BinaryWriter gives strings a short
                    // length prefix, so "hi" takes one length byte plus two UTF-8 bytes.
                    if (underlyingType == typeof(string)) BW.Write((string)(value == null ? "" : value));
                    if (underlyingType == typeof(bool)) BW.Write((bool)value);
                    // Fixed sizes follow BinaryWriter: byte and bool take 1 byte, ushort 2, int
                    // and float 4, double and ulong 8.
                    if (underlyingType == typeof(float)) BW.Write((float)value);
                    if (underlyingType == typeof(double)) BW.Write((double)value);
                    if (underlyingType == typeof(ushort)) BW.Write((ushort)value);
                    if (underlyingType == typeof(ulong)) BW.Write((ulong)value);

                    //GameSystems are serialisable
                    if (typeof(INetworkable).IsAssignableFrom(underlyingType))
                        (value as INetworkable).ToPacket(BW);
                }

                // Extract the packet
                byte[] buffer = MemoryHelper.ExtractData(MS, true);

                // No need to close BinaryWriter
                return buffer;
            }
        }

        /// <summary>
        /// Deserialise the data inside of a byte buffer and set all the relevant fields inside this class.
        /// </summary>
        /// <param name="data">A byte buffer containing the packet</param>
        public virtual void Deserialise(byte[] data)
        {
            // If the data ends early, BinaryReader throws EndOfStreamException in the middle of
            // the walk, so some properties may already be set.
            using (MemoryStream MS = new MemoryStream(data))
            {
                BinaryReader BR = new BinaryReader(MS);

                // use reflection to set all variables
                Type InterType = this.GetType();

                PropertyInfo[] Props = InterType.GetProperties();

                foreach (PropertyInfo P in Props)
                {
                    // get the options and type.
                    object placeholder = P.GetValue(this, null);
                    Type underlyingType = P.PropertyType;

                    if (underlyingType == typeof(byte)) P.SetValue(this, BR.ReadByte(), null);
                    if (underlyingType == typeof(byte[]))
                    {
                        Int32 size = BR.ReadInt32();
                        // The declared length is checked against the bytes left; with 10 bytes
                        // left, a length of 12 or a negative length throws before anything is
                        // allocated.
                        if (size < 0 || size > MS.Length - MS.Position)
                            throw new EndOfStreamException("Byte array length exceeds the remaining packet data.");
                        // A length of zero gives null, which matches how the writer sends null and
                        // empty arrays.
                        if (size == 0) P.SetValue(this, null, null);
                        else P.SetValue(this, BR.ReadBytes(size), null);
                        
                    }
                    if (underlyingType == typeof(int)) P.SetValue(this, BR.ReadInt32(), null);
                    if (underlyingType == typeof(string)) P.SetValue(this, BR.ReadString(), null);
                    if (underlyingType == typeof(bool)) P.SetValue(this, BR.ReadBoolean(), null);
                    if (underlyingType == typeof(float)) P.SetValue(this, BR.ReadSingle(), null);
                    if (underlyingType == typeof(double)) P.SetValue(this, BR.ReadDouble(), null);
                    if (underlyingType == typeof(ushort)) P.SetValue(this, BR.ReadUInt16(), null);
                    if (underlyingType == typeof(ulong)) P.SetValue(this, BR.ReadUInt64(), null);

                    //GameSystems are serialisable
                    if (typeof(INetworkable).IsAssignableFrom(underlyingType))
                    {
                        // The INetworkable type needs a public parameterless constructor; the new
                        // instance replaces whatever the property held before.
                        INetworkable o = Activator.CreateInstance(underlyingType) as INetworkable;
                        o.FromPacket(BR);
                        P.SetValue(this, o, null);
                    }
                }

                BR.Close();
            }
        }
    }

    /// <summary>
    /// Base of all packets within The Game.
    /// </summary>
    public class GamePackets : BasePacket
    {
        /// <summary>
        /// Common base type for all game packets, used as the packet type of the shared client.
        /// </summary>
        public GamePackets()
            : base()
        {
        }
    }
}
