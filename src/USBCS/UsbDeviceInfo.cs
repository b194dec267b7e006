/*
 * Records USB devices by serial, description and index, and gives each an Id taken from class-wide
 * maps that all instances share. The constructor stores the values and then calls appendToMaps,
 * which numbers devices per description and remembers that number for each distinct
 * serial-and-description pair. The map lookups rely on Equals and GetHashCode, which are both
 * derived from Serial and Description, so building the same device again yields the same Id.
 * CompareTo orders devices by Serial and then by Description, and Equals is defined through it.
 */
using System;
using System.Collections.Generic;
using App2;

namespace USBCS
{
    public class UsbDeviceInfo : IComparable
    {
        #region static fields
        // initial start value for device ids
        private static int ID_COUNTER;

        // Description => number of devices seen with this description
        private static Dictionary<string, int> descriptionMap = new Dictionary<string, int>();

        // map holding ids of already seen devices
        private static Dictionary<UsbDeviceInfo, int> seenDevicesMap = new Dictionary<UsbDeviceInfo, int>();
        #endregion

        #region static initializer
        static UsbDeviceInfo()
        {
            // The counter's start value is read once from the resource table, when the class is
            // first used.
            ID_COUNTER = BinaryResources.ReadInt32(18820);
        }
        #endregion

        #region ctor

        public UsbDeviceInfo(string _serial, string _desc, uint _index)
        {
            this.Serial = _serial;
            this.Description = _desc;
            this.Index = _index;

            appendToMaps();
        }
        #endregion

        #region static methods
        /// <summary>
        /// Returns the current counter and then advances it by a step read from resources, so
        /// consecutive calls return values spaced by that step.
        /// </summary>
        private static int getNewDeviceId()
        {
            int id = ID_COUNTER;
            ID_COUNTER = id + BinaryResources.ReadInt32(18796);
            return id;
        }
        #endregion

        #region object methods

        #region serial property
        private string _serial;

        public String Serial
        {
            get { return _serial; }
            private set { _serial = value; }
        }
        #endregion

        #region description property
        private string _desc;

        public string Description
        {
            get { return _desc; }
            private set { _desc = value; }
        }
        #endregion

        #region device id property
        private int _id;
        
        public int Id
        {
            get { return _id; }
            private set { _id = value; }
        }
        #endregion

        #region index property
        private uint _index;
        
        public uint Index
        {
            get { return _index; }
            private set { _index = value; }
        }
        #endregion

        #region information property
        private object _information;

        public object Information
        {
            get { return _information; }
            set { _information = value; }
        }
        #endregion

        #region private object methods
        private void appendToMaps()
        {
            // A device with a null or empty serial or description never enters the maps, so its Id
            // keeps the int default of zero. This check also keeps GetHashCode and CompareTo,
            // which dereference both strings, from being run on this instance.
            if (string.IsNullOrEmpty(this.Serial) || string.IsNullOrEmpty(this.Description))
                return;

            // Example: devices with description Hub and serials A, then B. A finds no Hub entry
            // and gets the initial value. B gets that value plus the increment. A later A passes
            // this check as already seen and reuses its stored number.
            if (!seenDevicesMap.ContainsKey(this))
            {
                if (!descriptionMap.ContainsKey(this.Description))
                {
                    descriptionMap[this.Description] = BinaryResources.ReadInt32(18800);
                }
                else
                {
                    descriptionMap[this.Description] = descriptionMap[this.Description] + BinaryResources.ReadInt32(18804);
                }

                seenDevicesMap[this] = descriptionMap[this.Description];
            }

            // This runs for new and repeated devices alike, so a repeat reads back its first
            // number instead of advancing the per-description count.
            this.Id = seenDevicesMap[this];
        }
        #endregion
        #endregion

        #region implementations of IComparable

        public int CompareTo(object obj)
        {
            UsbDeviceInfo another = obj as UsbDeviceInfo;
            if (another != null)
            {
                // primary sortation by serial
                int result;
                if ((result = this.Serial.CompareTo(another.Serial)) != 0)
                    return result;

                // secondary sortation by description
                if ((result = this.Description.CompareTo(another.Description)) != 0)
                    return result;

                // When serial and description both match, the tie value comes from the resource
                // table.
                return BinaryResources.ReadInt32(18808);
            }
            // Any argument that is not a UsbDeviceInfo, including null, yields a resource value
            // instead of throwing.
            return BinaryResources.ReadInt32(18812);
        }

        #endregion

        #region overriden methods of Object

        public override string ToString()
        {
            // generate string representation
            String result = String.Format("Device '{0}' with device id {1}", Description, Id);

            return result;
        }

        public override Boolean Equals(Object obj)
        {
            int result = this.CompareTo(obj);
            // Equality holds exactly when CompareTo returns the value read here, so it follows the
            // same serial-then-description comparison.
            return (result == BinaryResources.ReadInt32(18816));
        }

        public override int GetHashCode()
        {
            // Adds both string hashes, which wraps on overflow in the default unchecked context.
            // Devices that are equal by serial and description hash alike, which the dictionary
            // lookups in appendToMaps need.
            int result = this.Description.GetHashCode() + this.Serial.GetHashCode();
            return result;
        }

        #endregion
    }
}
