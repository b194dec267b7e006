/*
 * Turns a FixHeaderClass into one byte array: a header block first, then the exported records of
 * its TKD_CAN_DICT_ENTRY list and of each DefaultClass group. Serialize writes a size field, the
 * KDF characters, fixed bytes and reserved bytes, then descriptors giving identifier, count,
 * record length and a running offset, closes the header with a checksum byte, and only then
 * appends the records. The header length it records is what GetEntryCount returns, so that call
 * means something only after Serialize. CopyEntries and DeepCloneCollection copy entry lists by a
 * BinaryFormatter round trip.
 */
using System;
using System.IO.Ports;
using System.Collections.ObjectModel;
using System.Windows;
using MahApps.Metro;
using MahApps.Metro.Controls;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Linq.Expressions;

using System.Runtime.Serialization.Formatters.Binary;
using SYLELIA;
using SYLELIA.NW;

namespace App2
{
    internal class FixHeaderSerializer
    {
        public const Int32 HeaderSize = 12;
        private int _headerLength;
        private static FixHeaderSerializer _instance;

        private FixHeaderSerializer()
        {
        }

        static FixHeaderSerializer()
        {
        }

        /// <summary>
        /// Creates the single instance on the first call and returns that same object afterwards,
        /// so _headerLength is shared by every caller of Serialize and GetEntryCount.
        /// </summary>
        public static FixHeaderSerializer GetInstance()
        {
            if (_instance == null)
            {
                _instance = new FixHeaderSerializer();
            }
            return _instance;
        }

        public Byte[] Serialize(FixHeaderClass header, EndianBitConverter converter)
        {
            MemoryStream e = new MemoryStream();
            EndianBinaryWriter i = new EndianBinaryWriter(converter, e);
            // Fills _kdf from KDF one substring at a time; Convert.ToChar throws unless each
            // substring is exactly one character, and _kdf must already be long enough for every
            // index the loop reaches.
            for (int v = BinaryResources.ReadInt32(13860); v < header.KDF.Length; v += BinaryResources.ReadInt32(13868))
            {
                header._kdf[v] = Convert.ToChar(header.KDF.Substring(v, BinaryResources.ReadInt32(13864)));
            }
            Byte e07 = header.Reserve_1;
            Byte e08 = header.Reserve_2;
            Byte e09 = header.Reserve_3;
            Byte e10 = header.Reserve_4;
            Byte e11 = header.Reserve_5;

            // Starting offset for the first descriptor: it grows with the number of DefaultClass
            // groups, times a resource value, and with the KDF length, so each extra group adds
            // that multiplier once more.
            Int32 file_size = (BinaryResources.ReadInt32(13872) + header.DefaultClassList.Count) * BinaryResources.ReadInt32(13876) + header._kdf.Length
                + BinaryResources.ReadInt32(13880) + BinaryResources.ReadInt32(13884) + BinaryResources.ReadInt32(13888)
                + BinaryResources.ReadInt32(13892) + BinaryResources.ReadInt32(13896) + BinaryResources.ReadInt32(13900) + BinaryResources.ReadInt32(13904)
                + BinaryResources.ReadInt32(13908) + BinaryResources.ReadInt32(13912) + BinaryResources.ReadInt32(13916)
                + BinaryResources.ReadInt32(13920) + BinaryResources.ReadInt32(13924);

            // Written as an unsigned 16-bit field, so higher bits are dropped here while the full
            // Int32 value is still used for the offsets below.
            i.Write((ushort)file_size);
            foreach (Char c in header._kdf)
	        {
                // Each character is truncated to its low byte.
                i.Write((Byte)c);
	        }
            i.Write((Byte)BinaryResources.ReadInt32(13936));
            i.Write((Byte)BinaryResources.ReadInt32(13940));
            i.Write((Byte)BinaryResources.ReadInt32(13944));
            i.Write((Byte)BinaryResources.ReadInt32(13948));
            // Addition binds tighter than &, so the group count is added before masking;
            // Convert.ToByte throws if the masked value exceeds 255.
            i.Write(Convert.ToByte(BinaryResources.ReadInt32(13952) + header.DefaultClassList.Count & BinaryResources.ReadInt32(13956)));
            i.Write(e07);
            i.Write(e08);
            if (header.TKD_CAN_DICT_ENTRYList.Count != 0)
            {
                // Only the first entry supplies identifier and record length; the count covers the
                // whole list and the offset then advances past all entries, e.g. length 8 with 3
                // entries moves it by 24.
                foreach (Collective TKD in header.TKD_CAN_DICT_ENTRYList)
                {
                    i.Write(TKD.GetIdent());
                    i.Write((ushort)header.TKD_CAN_DICT_ENTRYList.Count);
                    i.Write(TKD.GetLenght());
                    i.Write(file_size);
                    file_size += TKD.GetLenght() * header.TKD_CAN_DICT_ENTRYList.Count;
                    break;
                }
            }
            else
            {
                // With no entries, a new instance still supplies identifier and length, with count
                // zero and a fixed offset from the resources.
                TKD_CAN_DICT_ENTRY TKD = new TKD_CAN_DICT_ENTRY();
                i.Write(TKD.GetIdent());
                i.Write((ushort)header.TKD_CAN_DICT_ENTRYList.Count);
                i.Write(TKD.GetLenght());
                i.Write(BinaryResources.ReadInt32(13960));
            }
            if (header.DefaultClassList.Count != 0)
            {
                // Each group is described by its first element, so an empty group makes First
                // throw; these offsets continue on from the TKD records.
                foreach (ObservableCollection<DefaultClass> dc in header.DefaultClassList)
                {
                    i.Write(dc.First().GetIdent());
                    i.Write((ushort)dc.Count);
                    i.Write(dc.First().GetLenght());
                    i.Write(file_size);
                    file_size += dc.First().GetLenght() * dc.Count;
                }
            }
            i.Write(e09);
            i.Write(e10);
            i.Write(e11);
            // Rewinds to where summing starts; each ReadByte below advances the position, while sp
            // only counts iterations against the stream length.
            i.BaseStream.Position = BinaryResources.ReadInt32(13964);

            int crc = BinaryResources.ReadInt32(13968);
            int sp = BinaryResources.ReadInt32(13972);
            while (sp < i.BaseStream.Length)
            {
                crc = crc + i.BaseStream.ReadByte();
                sp += BinaryResources.ReadInt32(13976);
            }
            // Stores the negated sum masked by a resource value; e.g. a sum of 5 becomes -5 before
            // masking.
            i.Write((Byte)(-crc & BinaryResources.ReadInt32(13980)));
            // Length up to and including the checksum byte, taken before any record is appended.
            this._headerLength = Convert.ToInt32(i.BaseStream.Length);

            int sbr = BinaryResources.ReadInt32(13984);
            foreach (Collective TKD_CD in header.TKD_CAN_DICT_ENTRYList)
            {
                // Each entry gets an increasing instance number before its record and checksum are written.
                TKD_CD.SetInternNumberOfInstance(sbr);
                TKD_CD.Export(i);
                TKD_CD.GetCheckSum(i, converter);
                sbr += BinaryResources.ReadInt32(13988);
            }
            // DefaultClass records follow all TKD records, group by group, in the same order in
            // which their offsets were computed above.
            foreach (ObservableCollection<DefaultClass> dc in header.DefaultClassList)
            {
                foreach (DefaultClass ct in dc)
                {
                    ct.Export(i);
                }
            }
            // Rewinds so the whole stream can be copied into an array sized to its length.
            i.BaseStream.Position = BinaryResources.ReadInt32(13996);

            Byte[] canify = new Byte[checked((int)i.BaseStream.Length)];
            i.BaseStream.Read(canify, BinaryResources.ReadInt32(14000), Convert.ToInt32(i.BaseStream.Length));
            return canify;
        }

        public static void CopyEntries(FixHeaderClass source, FixHeaderClass target)
        {
            // Replaces the target's list with an independent copy, so later edits to either list
            // do not reach the other.
            target.TKD_CAN_DICT_ENTRYList = (FixHeaderSerializer.DeepCloneCollection<TKD_CAN_DICT_ENTRY>(source.TKD_CAN_DICT_ENTRYList));
        }

        public static ObservableCollection<T> DeepCloneCollection<T>(ObservableCollection<T> collection)
        {
            MemoryStream e = new MemoryStream();
            try
            {
                // Every element type must be serializable, or BinaryFormatter throws.
                BinaryFormatter i = new BinaryFormatter();
                i.Serialize(e, collection);
                e.Position = BinaryResources.ReadInt32(14004);
                return (ObservableCollection<T>)i.Deserialize(e);
            }
            finally
            {
                // Disposes the stream whether the round trip succeeds or throws.
                if (e != null)
                {
                    e.Dispose();
                }
            }  
        }

        /// <summary>
        /// Returns the length from the latest Serialize call, or 0 before any call.
        /// </summary>
        public int GetEntryCount()
        {
            return this._headerLength;
        }
    }
}
