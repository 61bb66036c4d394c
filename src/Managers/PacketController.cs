/*
 * Gives each concrete packet type a one-byte header and converts packets to and from byte arrays.
 * Headers follow the alphabetical order of type full names in the entry assembly. Both ends agree
 * on headers only when they build the table from the same set of packet types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Linq;
using BrimeRio.Networking;

namespace BrimeRio.Managers
{
    public class PacketController<T> where T : BasePacket
    {
        Dictionary<byte, Type> dctPacketTypes;

        public PacketController()
        {
            dctPacketTypes = new Dictionary<byte, Type>();
            Type basepkt = typeof(T);
            var types = System.Reflection.Assembly.GetEntryAssembly().GetTypes().Where(p => basepkt.IsAssignableFrom(p) && !p.IsAbstract);
            var dctTypes = new Dictionary<string, Type>();
            var lstTypes = new List<string>();

            foreach (Type t in types)
            {
                dctTypes.Add(t.FullName, t);
                lstTypes.Add(t.FullName);
            }

            lstTypes.Sort();

            // Headers are list indexes cast to byte, so a 257th type would wrap to 0 and Add would
            // throw on the duplicate key.
            for (int i = 0; i < lstTypes.Count; i++)
                dctPacketTypes.Add((byte)i, dctTypes[lstTypes[i]]);
        }

        public BasePacket GeneratePacket(byte[] data)
        {
            // An empty array throws here. For [3, 10, 20] the header is 3 and the payload passed
            // to Deserialise is [10, 20].
            byte header = data[0];

            if (!dctPacketTypes.ContainsKey(header))
                return null;

            byte[] pData = new byte[data.Length - 1];

            for (int i = 0; i < data.Length - 1; i++) 
                pData[i] = data[i + 1];

            Type pktType = dctPacketTypes[header];

            BasePacket pkt = Activator.CreateInstance(pktType) as BasePacket;

            pkt.Deserialise(pData);

            return pkt;
        }

        public byte[] GenerateData(BasePacket pkt)
        {
            Type t = pkt.GetType();

            // Unknown packet types give null. Otherwise the header is found by scanning the table
            // and written before the serialised body.
            if (!dctPacketTypes.ContainsValue(t))
                return null;

            foreach (byte b in dctPacketTypes.Keys)
            {
                if (dctPacketTypes[b] == t)
                {
                    using (MemoryStream buffer = new MemoryStream())
                    {
                        buffer.WriteByte(b);
                        byte[] data = pkt.Serialise();
                        buffer.Write(data, 0, data.Length);

                        return MemoryHelper.ExtractData(buffer);
                    }
                }
            }

            return null;
        }
    }
}
