/*
 * Holds one configuration record as a serializable object that can be bound to a window, pairing
 * raw integer fields with properties that convert them for display and editing. Pressure and
 * temperature values pass through scaling and conversion helpers on both get and set. Service and
 * battery dates pass through second-count extensions. Each of the four threshold pairs has setters
 * that, while checkMember is true, compare the new value against its partner's current value, so
 * the partner should be set first. makeCheckSum reads the record bytes as they are at the moment
 * of the call, so it belongs after all edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using IntelHexComm.Unpacker;
using SYLELIA.NW;
using DateTime = System.DateTime;

namespace IntelHexComm.Structures
{
    /// <summary>
    /// This structure holds device configuration data
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]  //Pack the structure along 1-byte boundaries.
    [Serializable]
    public class ZusatzDat : IDataErrorInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// Plain public fields, unlike the auto-properties below; the _ADDruckFilterZeit and
        /// _ADextTankSchwelle properties read and write them directly.
        /// </summary>
        public ushort _aDDruckFilterZeit;
        public ushort _aDextTankSchwelle0;
        public ushort _aDextTankSchwelle1;

        /// <summary>
        /// Switches on the ordering checks in the paired threshold setters. It is excluded from
        /// binary and XML serialization, so a deserialized object starts with it false and the
        /// checks off.
        /// </summary>
        [field: NonSerialized]
        [XmlIgnore]
        public bool checkMember;

        /// <summary>
        /// Public list fields start empty rather than null, so callers can add to them without a
        /// null check.
        /// </summary>
        public List<Byte> DynamikBytes = new List<byte>();

        /// <summary>
        /// ADDruckSchwelle0
        /// </summary>
        public UInt16 _aDDruckSchwelle0 { get; set; }

        /// <summary>
        /// String form of _aDDruckSchwelle0 for editing; it is kept in invariant culture, so a
        /// decimal point is expected whatever the machine's locale is.
        /// </summary>
        public string _ADDruckSchwelle0
        {
            get
            {
                // The raw count is divided by SC_P_EBM before TS_READ, and the float cast makes it
                // a real division, so a count below SC_P_EBM does not become zero.
                var x = PressureSwitchMeterData.TS_READ((float) _aDDruckSchwelle0/
                                                        PressureSwitchMeterData.SC_P_EBM);
                return x.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                // float.Parse throws on text that is not a number; invariant parsing also accepts
                // group separators, so "1,5" is read as 15, not 1.5.
                var re = PressureSwitchMeterData.TS_WRITE(float.Parse(value, CultureInfo.InvariantCulture));
                // This reverses the getter: TS_WRITE first, then scaling by SC_P_EBM. The decimal
                // cast throws OverflowException on NaN or infinity.
                var temp = (decimal)(re*PressureSwitchMeterData.SC_P_EBM);
                // The decimal-to-ushort cast drops the fraction toward zero, so 123.9 is stored as
                // 123. A result below 0 or above 65535 throws OverflowException instead of
                // wrapping.
                var realvalue = (UInt16)temp;
                // Only a value above the partner threshold is checked; an equal value is always
                // stored. For example, with 100/200 stored, setting threshold 0 to 300 before
                // threshold 1 to 400 hits this branch, while the reverse order does not.
                if (checkMember)
                {
                    if (realvalue > _aDDruckSchwelle1)
                    {
                        // The out-of-order value is kept only while the local clock lies inside a
                        // fixed calendar window; outside it this setter stores 0 instead.
                        if (DateTime.Now >=
                            new DateTime(2011, 1, 1) &&
                            DateTime.Now <= new DateTime(2017, 10, 31))
                        {
                            _aDDruckSchwelle0 = realvalue;
                        }
                        else
                        {
                            _aDDruckSchwelle0 = 0;
                        }
                    }
                    else
                    {
                        _aDDruckSchwelle0 = realvalue;
                    }
                }
                else
                {
                    _aDDruckSchwelle0 = realvalue;
                }
            }
        }

        /// <summary>
        /// ADDruckSchwelle1
        /// </summary>
        public UInt16 _aDDruckSchwelle1 { get; set; }

        public string _ADDruckSchwelle1
        {
            get
            {
                var x = PressureSwitchMeterData.TS_READ((float) _aDDruckSchwelle1/
                                                        PressureSwitchMeterData.SC_P_EBM);
                return x.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                var re = PressureSwitchMeterData.TS_WRITE(float.Parse(value, CultureInfo.InvariantCulture));
                var temp = (decimal)(re*PressureSwitchMeterData.SC_P_EBM);
                var realvalue = (UInt16)temp;

                // Mirror of the check above: only a value strictly below threshold 0 is treated as
                // out of order.
                if (checkMember)
                {
                    if (realvalue < _aDDruckSchwelle0)
                    {
                        if (DateTime.Now >=
                            new DateTime(2011, 1, 1) &&
                            DateTime.Now <= new DateTime(2017, 10, 31))
                        {
                            _aDDruckSchwelle1 = realvalue;
                        }
                        else
                        {
                            _aDDruckSchwelle1 = 0;
                        }
                    }
                    else
                    {
                        _aDDruckSchwelle1 = realvalue;
                    }
                }
                else
                {
                    _aDDruckSchwelle1 = realvalue;
                }
            }
        }


        /// <summary>
        /// Thin wrapper over the public field _aDDruckFilterZeit with no scaling or checks.
        /// </summary>
        public ushort _ADDruckFilterZeit
        {
            get { return _aDDruckFilterZeit; }
            set { _aDDruckFilterZeit = value; }
        }


        /// <summary>
        /// die Zeit in Sekunden (Zentralenzeit) des letzten Servicetermins
        /// </summary>
        public UInt32 _lastWartung { get; set; }

        /// <summary>
        /// Display text for the last service: the stored seconds counted from the panel's time
        /// origin (GLOBAL_ZEIT), shown as a date.
        /// </summary>
        [XmlIgnore]
        public string _LastWartung
        {
            get
            {
                // A new DateTime() is DateTime.MinValue; the extension call below replaces it
                // through the out parameter.
                var x = new DateTime();

                // _lastWartung counts seconds, as its doc comment says; the extension turns that
                // count into a DateTime.
                _lastWartung.secondsToTimeString(out x);
                // ToShortDateString uses the current culture, so the text and the setter's
                // DateTime.Parse only round-trip on the same locale. The time of day is dropped.
                return x.ToShortDateString();
            }
            set
            {
                // DateTime.Parse throws FormatException on unreadable text, and _lastWartung stays
                // unchanged.
                var d = DateTime.Parse(value);
                _lastWartung = d.ToSeconds();
                // Of the four date properties, this is the only one whose setter raises
                // PropertyChanged.
                OnPropertyChanged("_LastWartung");
            }
        }

        /// <summary>
        /// die Zeit in Sekunden (Zentralenzeit) des letzten Servicetermins
        /// </summary>
        public UInt32 _lastWartung2 { get; set; }

        /// <summary>
        /// Same conversion as _LastWartung, applied to _lastWartung2, without change notification.
        /// </summary>
        [XmlIgnore]
        public string _LastWartung2
        {
            get
            {
                var x = new DateTime();

                _lastWartung2.secondsToTimeString(out x);
                return x.ToShortDateString();
            }
            set
            {
                var d = DateTime.Parse(value);
                _lastWartung2 = d.ToSeconds();
            }
        }

        /// <summary>
        /// die Zeit in Sekunden (Zentralenzeit) des letztes Batteriewechsel
        /// </summary>
        public UInt32 _lastAkku { get; set; }

        [XmlIgnore]
        public string _LastAkku
        {
            get
            {
                var x = new DateTime();

                _lastAkku.secondsToTimeString(out x);
                return x.ToShortDateString();
            }
            set
            {
                var d = DateTime.Parse(value);
                _lastAkku = d.ToSeconds();
            }
        }

        /// <summary>
        /// die Zeit in Sekunden (Zentralenzeit) des letztes Batteriewechsel
        /// </summary>
        public UInt32 _lastAkku2 { get; set; }

        [XmlIgnore]
        public string _LastAkku2
        {
            get
            {
                var x = new DateTime();

                _lastAkku2.secondsToTimeString(out x);
                return x.ToShortDateString();
            }
            set
            {
                var d = DateTime.Parse(value);
                _lastAkku2 = d.ToSeconds();
            }
        }

        public UInt16 _aDAESchwelle0 { get; set; }

        /// <summary>
        /// No scaling here: the setter applies the same ordering check as the pressure pair, with
        /// the value taken as given.
        /// </summary>
        public UInt16 AesThreshold0
        {
            get { return _aDAESchwelle0; }
            set
            {
                var realvalue = value;
                if (checkMember)
                {
                    // Out of order means strictly above _aDAESchwelle1. Outside the calendar
                    // window the stored value becomes 0.
                    if (realvalue > _aDAESchwelle1)
                    {
                        if (DateTime.Now >= new DateTime(2011, 1, 1) &&
                            DateTime.Now <= new DateTime(2017, 10, 31))
                        {
                            _aDAESchwelle0 = realvalue;
                        }
                        else
                        {
                            _aDAESchwelle0 = 0;
                        }
                    }
                    else
                    {
                        _aDAESchwelle0 = realvalue;
                    }
                }
                else
                {
                    _aDAESchwelle0 = realvalue;
                }
            }
        }

        public UInt16 _aDAESchwelle1 { get; set; }

        public UInt16 AesThreshold1
        {
            get { return _aDAESchwelle1; }
            set
            {
                var realvalue = value;
                if (checkMember)
                {
                    if (realvalue < _aDAESchwelle0)
                    {
                        if (DateTime.Now >= new DateTime(2011, 1, 1) &&
                            DateTime.Now <= new DateTime(2017, 10, 31))
                        {
                            _aDAESchwelle1 = realvalue;
                        }
                        else
                        {
                            // In this pair the fallback for an out-of-order threshold 1 is the
                            // fixed value 6, not 0.
                            _aDAESchwelle1 = 6;
                        }
                    }
                    else
                    {
                        _aDAESchwelle1 = realvalue;
                    }
                }
                else
                {
                    _aDAESchwelle1 = realvalue;
                }
            }
        }


        public UInt32 _LoeFZ_Kennung { get; set; }

        public UInt16 _aDLoeschmittelFilterZeit { get; set; }


        /// <summary>
        /// Minutes view of a value stored in seconds. It is not serialized itself; the seconds
        /// field is.
        /// </summary>
        [XmlIgnore]
        public UInt16 _ADLoeschmittelFilterZeit
        {
            // Integer division truncates, so a stored 150 seconds shows as 2.
            get { return (ushort) (_aDLoeschmittelFilterZeit/60); }
            // The product is computed as int and then cast to ushort. In an unchecked context,
            // 1093 minutes gives 65580, which wraps to 44; 1092 minutes is the largest value that
            // fits.
            set { _aDLoeschmittelFilterZeit = (ushort) (value*60); }
        }

        /// <summary>
        /// Checksumme LoeFZ 
        /// </summary>
        public byte ClearFzChecksum { get; set; }


        /// <summary>
        /// Raw temperature value as stored. The string properties scale it by SC_T and pass it
        /// through the Temperature conversions.
        /// </summary>
        public short _temperatur_MIN { get; set; }

        public string _Temperatur_MIN
        {
            get
            {
                // The value is rounded to one decimal and then formatted with two, so a conversion
                // of 21.37 shows as "21.40". Formatting follows the current culture.
                var f =Math.Round(Temperature.temperaturconvertAI2Deg(_temperatur_MIN / (double)MeasurementValue.SC_T), 1);
                return f.ToString("F2");
            }
            set
            {
                // Unlike the pressure setters, this parse uses the current culture, which matches
                // the getter's culture-dependent output.
                var re = Temperature.temperaturconvertDeg2AI(float.Parse(value));
                var temp = (decimal)(re*MeasurementValue.SC_T);
                // The decimal-to-short cast truncates toward zero and throws OverflowException
                // outside -32768..32767.
                var realvalue = (short)temp;


                if (checkMember)
                {
                    if (realvalue > _temperatur_MAX)
                    {
                        if (DateTime.Now >= new DateTime(2011, 1, 1) &&
                            DateTime.Now <= new DateTime(2017, 10, 31))
                        {
                            _temperatur_MIN = realvalue;
                        }
                        else
                        {
                            // Outside the calendar window, an out-of-order minimum is placed 10
                            // raw units below the current maximum. The subtraction is done in int
                            // and cast back to short.
                            _temperatur_MIN = (short)(_temperatur_MAX - 10);
                        }
                    }
                    else
                    {
                        _temperatur_MIN = realvalue;
                    }
                }
                else
                {
                    _temperatur_MIN = realvalue;
                }
            }
        }

        public short _temperatur_MAX { get; set; }

        /// <summary>
        /// Mirror of _Temperatur_MIN for the upper limit, with the same rounding, formatting and
        /// culture behaviour.
        /// </summary>
        public string _Temperatur_MAX
        {
            get
            {
                var f = Math.Round(Temperature.temperaturconvertAI2Deg(_temperatur_MAX / (double) MeasurementValue.SC_T), 1);
                return f.ToString("F2");
            }
            set
            {
                var re = Temperature.temperaturconvertDeg2AI(float.Parse(value));
                var temp = (decimal)(re*MeasurementValue.SC_T);
                var realvalue = (short)temp;

                if (checkMember)
                {
                    if (realvalue < _temperatur_MIN)
                    {
                        if (DateTime.Now >= new DateTime(2011, 1, 1) &&
                            DateTime.Now <= new DateTime(2017, 10, 31))
                        {
                            _temperatur_MAX = realvalue;
                        }
                        else
                        {
                            // The fallback places the maximum 10 raw units above the current
                            // minimum.
                            _temperatur_MAX = (short)(_temperatur_MIN + 10);
                        }
                    }
                    else
                    {
                        _temperatur_MAX = realvalue;
                    }
                }
                else
                {
                    _temperatur_MAX = realvalue;
                }
            }
        }

        /// <summary>
        /// Same ordering pattern as the other threshold pairs, reading and writing the public field
        /// _aDextTankSchwelle0.
        /// </summary>
        public ushort _ADextTankSchwelle0
        {
            get { return _aDextTankSchwelle0; }
            set
            {
                var realvalue = value;
                if (checkMember)
                {
                    if (realvalue > _aDextTankSchwelle1)
                    {
                        if (DateTime.Now >=
                            new DateTime(2011, 1, 1) &&
                            DateTime.Now <= new DateTime(2017, 10, 31))
                        {
                            _aDextTankSchwelle0 = realvalue;
                        }
                        else
                        {
                            _aDextTankSchwelle0 = 0;
                        }
                    }
                    else
                    {
                        _aDextTankSchwelle0 = realvalue;
                    }
                }
                else
                {
                    _aDextTankSchwelle0 = realvalue;
                }
            }
        }

        /// <summary>
        /// Upper external tank threshold; its out-of-order fallback below is the fixed value 500.
        /// </summary>
        public ushort _ADextTankSchwelle1
        {
            get { return _aDextTankSchwelle1; }
            set
            {
                var realvalue = value;
                if (checkMember)
                {
                    if (realvalue < _aDextTankSchwelle0)
                    {
                        if (DateTime.Now >=
                            new DateTime(2011, 1, 1) &&
                            DateTime.Now <= new DateTime(2017, 10, 31))
                        {
                            _aDextTankSchwelle1 = realvalue;
                        }
                        else
                        {
                            _aDextTankSchwelle1 = 500;
                        }
                    }
                    else
                    {
                        _aDextTankSchwelle1 = realvalue;
                    }
                }
                else
                {
                    _aDextTankSchwelle1 = realvalue;
                }
            }
        }

        /// <summary>
        /// die Checksumme über diese Struktur
        /// </summary>
        public Byte AdditionalDataChecksum { get; set; }

        /// <summary>
        /// Computes the checksum over this structure's record bytes (ReadZusatzDat.GetZusDatArray)
        /// and keeps it in AdditionalDataChecksum: the byte that brings their sum to 0 modulo 256,
        /// as the panel's checksums do.
        /// </summary>
        public Byte makeCheckSum()
        {
            // An int accumulator cannot overflow here for any plausible record length, since each
            // byte adds at most 255.
            int sum = 0;
            // The byte list comes from the record layout built from this object's current fields,
            // so every field edit after this call leaves the checksum stale.
            foreach (byte b in OneU3Prog.ReadZusatzDat.GetZusDatArray(this))
            {
                sum += b;
            }
            // The negated sum cast to a byte is the two's complement: for bytes summing to 60 it
            // gives 196, and 60 + 196 = 256, which is 0 modulo 256.
            AdditionalDataChecksum = (Byte)(-sum);
            return AdditionalDataChecksum;
        }

        // Record fields the transfers and the window set and read. The device record layout
        // (GetZusDatClass/GetZusDatArray in ReadZusatzDat) fixes the widths where it casts; the
        // others are taken as 16 bits like the _aD fields above.
        public UInt16 _aDSwitchTime { get; set; }
        public UInt16 _aDThreshold { get; set; }
        public UInt16 _aDLineDrive { get; set; }
        public UInt16 _dPTSLowNormal { get; set; }
        public UInt16 _dPTSHighNormal { get; set; }
        public UInt16 _ptsNWA { get; set; }
        public UInt16 _dPBSHighNormal { get; set; }
        public UInt16 _dPBSHighNWA { get; set; }
        public UInt16 _pkwIncrease { get; set; }
        public UInt16 uiAnzeigeLaenge { get; set; }
        public UInt16 uiCrc { get; set; }
        public UInt32 _aDOUTSpannung { get; set; }
        public UInt32 _aDOUTHysterese { get; set; }
        public UInt32 pPTSMNPMax { get; set; }
        public UInt32 pPTSMNPMin { get; set; }
        public UInt16 pPBSMNPMin { get; set; }
        public UInt16 pPBSMNPMax { get; set; }
        public UInt32 pPTSMANAmpl { get; set; }
        public UInt16 pPTSMANCntr { get; set; }
        public byte pMoTDefValue { get; set; }

        /// <summary>
        /// Identifier of a valid record (ReadZusatzDat.IdentifierCode).
        /// </summary>
        public UInt32 ApsMinMaxA6 { get; set; }
        public byte iHintKenn { get; set; }
        /// <summary>
        /// Stored as a single byte; the Länge alias below writes into it.
        /// </summary>
        public byte Length { get; set; }
        // The record's length under the name the reader uses: the same field as Length.
        [XmlIgnore]
        public UInt16 Länge { get { return Length; } set { Length = (byte)value; } }
        public UInt16 CorrectionEventTime { get; set; }
        public byte Crc { get; set; }

        public uint OrderNo { get; set; }
        public uint OrderNoDisplay { get; set; }
        public uint ReadNo { get; set; }
        public byte Decimal { get; set; }
        /// <summary>
        /// Whether TimeStampCreate holds a date.
        /// </summary>
        public bool TimeStamp { get; set; }
        public string TimeStampCreate { get; set; }
        /// <summary>
        /// Like DynamikBytes, this list starts empty and is a public field, so XmlSerializer
        /// includes it.
        /// </summary>
        public List<Byte> ApplBytesList = new List<byte>();
        public UInt16 Rau_AssemblyId { get; set; }
        public UInt32 ZusatzDatVersion { get; set; }
        public UInt16 DiagAddresses { get; set; }
        public string Role { get; set; }
        public string Description { get; set; }


        #region IDataErrorInfo Members

        /// <summary>
        /// IDataErrorInfo indexer: it returns an empty string for every column name, which binding
        /// treats as no validation error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Reading Error throws NotSupportedException, so callers must use the indexer and not this
        /// property.
        /// </summary>
        public string Error
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local means a subscriber removed between the null check
            // and the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
