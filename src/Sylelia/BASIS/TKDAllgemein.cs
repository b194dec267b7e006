/*
 * Holds one record of general KDF data ("allgemeine KDF-Daten"), keeps it as typed fields, and
 * converts it to and from a fixed binary layout. Text and enum properties serve a property grid.
 * Each setter parses the input, stores the field, recomputes the checksum and raises
 * PropertyChanged. Import reads the fields in the same order Export writes them. Bytes found
 * between the known fields and the trailing checksum are kept and written out again, and
 * GetCheckSum writes the closing checksum byte. A dictionary filled by the constructor supplies
 * each member's range, label and number base for validation.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;

namespace SYLELIA.BASIS
{
	/// Strukturart = allgemeine KDF-Daten
	[Serializable]
	public class TKDAllgemein : Collective, KDFExport
		, KDFImport
		, INotifyPropertyChanged
	{
		/// <summary>
		/// Serves both as the record's identifier and as the base record length. The fixed fields
		/// that Export writes total 38 bytes, and the checksum byte makes 39 (0x27).
		/// </summary>
		private const int _cBasis = 0x27;

		//----------------------------------------------------------------

		public static event CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxEvent;
        /// <summary>
        /// Raises the static info-box event with the given text and line style. Import uses it to
        /// report unexpected bytes.
        /// </summary>
        public static void InvokeUpdateInfoBoxEvent(string _text, System.Drawing.Color _linecolor, byte _newlinesaftertext, CreateEvents.InformationsTyp _linetyp)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            var handler = UpdateInfoBoxEvent;
            if (handler != null) handler(_text, _linecolor, _newlinesaftertext, _linetyp);
        }

		/// <summary>
		/// Marked NonSerialized so DeepClone's BinaryFormatter does not try to serialize
		/// subscribers. A clone therefore starts with no PropertyChanged listeners.
		/// </summary>
		[NonSerialized] private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEventHandler;
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler += value;
			}
			remove
			{
				PropertyChangedEventHandler -= value;
			}
		}

		/// <summary>
		/// A plain counter set and read through SetInternNumberOfInstance and
		/// GetInternNumberOfInstance. Nothing in this class uses it otherwise.
		/// </summary>
		public int iInternNumberOfInstance;

		private byte _ident;
		private UInt16 _fieldNum;
		private UInt16 _Address;
		private UInt16 _SIObaud;
		private byte _SIOparity;
		private byte _Protocol;
		/// <summary>
		/// Holds the eight bytes Spez0...Spez7. Its length, set in the constructor, fixes how many
		/// bytes Import reads and the largest array the Dummy setter accepts.
		/// </summary>
		private byte[] _dummy;
		private byte _Zentralennummer;
		private CONTROL_UNIT _ControlUnit;
		private DETEKTOR _Detector;
		private POWER_SUPPLY _PowerSupply;
		private TANK _Tank;
		private AE _AE;
		private sbyte _Slave;
		private NW _NW;
		private uint _ProgramDate;
		private byte _DeviceNr;
		private UInt16 _ExtinctionDelay;
		private byte _checkSum;
		/// <summary>
		/// Holds extra bytes read by Import between ExtinctionDelay and the checksum. Export
		/// appends them after the known fields, and GetLenght counts them.
		/// </summary>
		public System.Collections.Generic.List<byte> unknownBytes;
		private object tag1;
		private object tag2;

		/// <summary>
		/// Browsable(false) keeps this free-form tag out of the property grid. The setter raises
		/// PropertyChanged even when the value is unchanged.
		/// </summary>
		[Browsable(false)]
		public object Tag1
		{
			get
			{
				return tag1;
			}
			set
			{
				tag1 = value;
				RaisePropertyChanged("Tag1");
			}
		}

		[Browsable(false)]
		public object Tag2
		{
			get
			{
				return tag2;
			}
			set
			{
				tag2 = value;
				RaisePropertyChanged("Tag2");
			}
		}

		//----------------------------------------------------------------

		public TKDAllgemein()
		{
			//### Datenstrukturarten Eintrag[1.Byte]
			_ident = _cBasis;
			//### Spez0...Spez7
			_dummy= new byte[8];

			
			// Starts empty, so a new record exports exactly the fixed fields.
			unknownBytes = new System.Collections.Generic.List<byte>();

			// The dictionary is static, so each construction replaces the one shared by all
			// instances. The static getMinOfMember and getMaxOfMember need at least one instance
			// to have been created first.
			MemberDataAndMetaDictonary = new System.Collections.Generic.Dictionary<MemberKey, MemberMetaData>();


			// One entry per MemberKey. Min and Max bound what checkMember accepts, and Adress
			// holds the member's descriptive label.
			MemberDataAndMetaDictonary.Add(MemberKey.ident, new MemberMetaData() { Min = 0x0, Max = 0xff, Visible = true, Adress= "Datenstrukturarten Eintrag[1.Byte]", DenominationalNumberSystem = "Basis16" });
            MemberDataAndMetaDictonary.Add(MemberKey.fieldNum, new MemberMetaData() { Min = 0x0, Max = 0xffff, Visible = true, Adress = "Datenstrukturarten Feld Anzahl[2.Byte,2.Byte]", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.Address, new MemberMetaData() { Min = 0x0, Max = 0xffff, Visible = true, Adress = "IMT-Adresse, fur einige Protokolle benotigt", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.SIObaud, new MemberMetaData() { Min = 0x0, Max = 0xffff, Visible = true, Adress = "Baudrate [baud]", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.SIOparity, new MemberMetaData() { Min = 0x0, Max = 0xff, Visible = true, Adress = "parity ['e', 'o', 'n'==0 ]", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.Protocol, new MemberMetaData() { Min = 0x0, Max = 0xff, Visible = true, Adress = "Protokolltyp", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.dummy, new MemberMetaData() { Min = 0x0, Max = 0xff, Visible = true, Adress = "Spez0...Spez7, Fullbytes / spezifische Daten", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.Zentralennummer, new MemberMetaData() { Min = 0x0, Max = 0xff, Visible = true, Adress = "", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.ControlUnit, new MemberMetaData() { Min = (UInt16)CONTROL_UNIT.NON_EXISTET, Max = (UInt16)CONTROL_UNIT.NEW, Visible = true, Adress = "", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.Detector, new MemberMetaData() { Min = (UInt16)DETEKTOR.NON_EXISTET, Max = (UInt16)DETEKTOR.TWO, Visible = true, Adress = "", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.PowerSupply, new MemberMetaData() { Min = (UInt16)POWER_SUPPLY.NON_EXISTET, Max = (UInt16)POWER_SUPPLY.EXISTET, Visible = true, Adress = "", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.Tank, new MemberMetaData() { Min = (UInt16)TANK.NON_EXISTET, Max = (UInt16)TANK.EXTERN, Visible = true, Adress = "", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.AE, new MemberMetaData() { Min = (UInt16)AE.NON_EXISTET, Max = (UInt16)AE.EXISTET, Visible = true, Adress = "", DenominationalNumberSystem = "Basis16" });
			// The only signed range, matching the sbyte field, so checkMember accepts negative
			// values such as -5 here.
			MemberDataAndMetaDictonary.Add(MemberKey.Slave, new MemberMetaData() { Min = -128, Max = 127, Visible = true, Adress = "-5...-1 ich bin Slave 5-1, 0 keine Slaves (ich bin Master),1 vorhanden (Verbindung ueberwachen)", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.NW, new MemberMetaData() { Min = (UInt16)NW.NON_EXISTET, Max = (UInt16)NW.EXISTET, Visible = true, Adress = "", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.ProgramDate, new MemberMetaData() { Min = 0x0, Max = 0xffffffff, Visible = true, Adress = "Datum der letzten Uebertragung KDF", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.DeviceNr, new MemberMetaData() { Min = 0x0, Max = 0xff, Visible = true, Adress = "Geraetenummer", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.ExtinctionDelay, new MemberMetaData() { Min = 0x0, Max = 0xffff, Visible = true, Adress = "Loeschverzoegerung", DenominationalNumberSystem = "Basis16" });
			MemberDataAndMetaDictonary.Add(MemberKey.checkSum, new MemberMetaData() { Min = 0x0, Max = 0xff, Visible = true, Adress = "", DenominationalNumberSystem = "Basis16" });
		}

		/// <summary>
		/// Has no setter. The identifier comes from the constructor or from Import.
		/// </summary>
		[ReadOnly(true), Browsable(true), Category("Struktur \"TKDAllgemein\""), Description("Typ:                  unsigned 8-Bit\nBeschreibung:  ")]
		public byte Ident
		{
			get { return _ident; }
		}


		[ReadOnly(false), Browsable(true), Category("Struktur \"TKDAllgemein\""), Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  ")]
		public string FieldNum
		{
			// FieldNum accepts decimal text only; Convert.ToUInt16 throws for anything outside
			// 0...65535. An unchanged value returns early without a checksum update or an event.
			get { return Convert.ToString(_fieldNum); }
			set
			{
				if (Convert.ToUInt16(value) == _fieldNum)
					return;
				_fieldNum = Convert.ToUInt16(value);
				UpdateCheckSum();
				RaisePropertyChanged("FieldNum");
			}
		}


		/// <summary>
		/// The setter accepts three text forms. Text ending in ", d" (case-insensitive test) is
		/// parsed as hex after that suffix is removed. Text ending in "b" goes through
		/// DataClasses_Help.BinaryFormatter. Anything else is parsed as decimal.
		/// </summary>
		[ReadOnly(false), Browsable(true), Category("Struktur \"TKDAllgemein\""), Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  IMT-Adresse, fur einige Protokolle benotigt")]
		public string Address
		{
			get { return Convert.ToString(_Address); }
			set
			{
				UInt16 tValueToAssign;
				if (value.EndsWith(", d", true, System.Globalization.CultureInfo.InvariantCulture))
				{
					// Hex path, for example "1A, d" becomes "1A", which gives 26. Digits beyond
					// the field's range make UInt16.Parse throw an OverflowException.
					tValueToAssign = UInt16.Parse(value.Replace(", d", ""), System.Globalization.NumberStyles.AllowHexSpecifier);

				}
				else if (value.EndsWith("b") && value.Contains("b"))
				{
					// Drops the last three characters and converts the rest with
					// DataClasses_Help.BinaryFormatter. Only a result of at most one byte is
					// accepted, and its first byte becomes the value.
					byte[] p = DataClasses_Help.BinaryFormatter(value.Substring(0, value.Length - 2 - 1));
					if (p.Count() <= 1)
					{
						tValueToAssign = Convert.ToUInt16(p.First());
					}
					else
					{
                        throw new Exception("Hex Wert ist zu gross. Maximaler Hex Wert für diesen Member ist 255");
					}
				}
				else
				{
					// Decimal path. Convert.ToUInt16 throws on non-numeric text or values outside
					// 0...65535.
					tValueToAssign = Convert.ToUInt16(value);
				}

				// Returning on an equal value skips both the checksum recomputation and the change
				// notification.
				if (tValueToAssign == _Address)
					return;
				_Address = tValueToAssign;
				// The checksum is recomputed before the event, so listeners that read CheckSum
				// already see the new value.
				UpdateCheckSum();
				RaisePropertyChanged("Address");
			}
		}


		[ReadOnly(false), Browsable(true), Category("Struktur \"TKDAllgemein\""), Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  Baudrate [baud]")]
		public string SIObaud
		{
			get { return Convert.ToString(_SIObaud); }
			set
			{
				UInt16 tValueToAssign;
				if (value.EndsWith(", d", true, System.Globalization.CultureInfo.InvariantCulture))
				{
					tValueToAssign = UInt16.Parse(value.Replace(", d", ""), System.Globalization.NumberStyles.AllowHexSpecifier);

				}
				else if (value.EndsWith("b") && value.Contains("b"))
				{
					byte[] p = DataClasses_Help.BinaryFormatter(value.Substring(0, value.Length - 2 - 1));
					if (p.Count() <= 1)
					{
						tValueToAssign = Convert.ToUInt16(p.First());
					}
					else
					{
						throw new Exception("Hex Wert ist zu gross. Maximaler Hex Wert für diesen Member ist 255");
					}
				}
				else
				{
					tValueToAssign = Convert.ToUInt16(value);
				}

				if (tValueToAssign == _SIObaud)
					return;
				_SIObaud = tValueToAssign;
				UpdateCheckSum();
				RaisePropertyChanged("SIObaud");
			}
		}


		/// <summary>
		/// Same three input forms as Address, parsed to a byte, so hex input is limited to two
		/// digits, for example "FF, d" gives 255.
		/// </summary>
		[ReadOnly(false), Browsable(true), Category("Struktur \"TKDAllgemein\""), Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 255\nBeschreibung:  parity ['e', 'o', 'n'==0 ]")]
		public string SIOparity
		{
			get { return Convert.ToString(_SIOparity); }
			set
			{
				byte tValueToAssign;
				if (value.EndsWith(", d", true, System.Globalization.CultureInfo.InvariantCulture))
				{
					tValueToAssign = byte.Parse(value.Replace(", d", ""), System.Globalization.NumberStyles.AllowHexSpecifier);

				}
				else if (value.EndsWith("b") && value.Contains("b"))
				{
					byte[] p = DataClasses_Help.BinaryFormatter(value.Substring(0, value.Length - 2 - 1));
					if (p.Count() <= 1)
					{
						tValueToAssign = Convert.ToByte(p.First());
					}
					else
					{
						throw new Exception("Hex Wert ist zu gross. Maximaler Hex Wert für diesen Member ist 255");
					}
				}
				else
				{
					tValueToAssign = Convert.ToByte(value);
				}

				if (tValueToAssign == _SIOparity)
					return;
				_SIOparity = tValueToAssign;
				UpdateCheckSum();
				RaisePropertyChanged("SIOparity");
			}
		}


		[ReadOnly(false), Browsable(true), Category("Struktur \"TKDAllgemein\""), Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 255\nBeschreibung:  Protokolltyp")]
		public string Protocol
		{
			get { return Convert.ToString(_Protocol); }
			set
			{
				byte tValueToAssign;
				if (value.EndsWith(", d", true, System.Globalization.CultureInfo.InvariantCulture))
				{
					tValueToAssign = byte.Parse(value.Replace(", d", ""), System.Globalization.NumberStyles.AllowHexSpecifier);

				}
				else if (value.EndsWith("b") && value.Contains("b"))
				{
					byte[] p = DataClasses_Help.BinaryFormatter(value.Substring(0, value.Length - 2 - 1));
					if (p.Count() <= 1)
					{
						tValueToAssign = Convert.ToByte(p.First());
					}
					else
					{
						throw new Exception("Hex Wert ist zu gross. Maximaler Hex Wert für diesen Member ist 255");
					}
				}
				else
				{
					tValueToAssign = Convert.ToByte(value);
				}

				if (tValueToAssign == _Protocol)
					return;
				_Protocol = tValueToAssign;
				UpdateCheckSum();
				RaisePropertyChanged("Protocol");
			}
		}


		[ReadOnly(false), Browsable(true), Category("Struktur \"TKDAllgemein\""), Description("Typ:                  unsigned 8-Bit[8]\nStellenwert:       Basis16\nMin-Max Wert:   0 , 255\nBeschreibung:  Spez0...Spez7, Fullbytes / spezifische Daten")]
		public byte[] Dummy
		{
			get { return _dummy; }
			set
			{
				// A null value skips both the equality test and the assignment, but still
				// recomputes the checksum and raises the event. The comparison is against the full
				// eight-byte array, so a shorter input never counts as equal.
				if (value != null && value.SequenceEqual(_dummy))
					return;
				if (value != null)
				{
					// Arrays shorter than the current one are accepted and padded with zero
					// bytes, so Export and Import always handle the full length.
					if (value.Count() > _dummy.Count()
						|| value.Count() < 0)
					{
						throw new Exception("Wert darf im Bereich 0...8 liegen");
					}
					// Example: {1, 2} becomes {1, 2, 0, 0, 0, 0, 0, 0} in a new array, so the
					// caller's array is not kept.
					byte[] tPadded = new byte[_dummy.Count()];
					Array.Copy(value, tPadded, value.Count());
					_dummy = tPadded;
				}
				UpdateCheckSum();
				RaisePropertyChanged("Dummy");
			}
		}


		[ReadOnly(false), Browsable(true), Category("Struktur \"TKDAllgemein\""), Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 255\nBeschreibung:  ")]
		public string Zentralennummer
		{
			get { return Convert.ToString(_Zentralennummer); }
			set
			{
				byte tValueToAssign;
				if (value.EndsWith(", d", true, System.Globalization.CultureInfo.InvariantCulture))
				{
					tValueToAssign = byte.Parse(value.Replace(", d", ""), System.Globalization.NumberStyles.AllowHexSpecifier);

				}
				else if (value.EndsWith("b") && value.Contains("b"))
				{
					byte[] p = DataClasses_Help.BinaryFormatter(value.Substring(0, value.Length - 2 - 1));
					if (p.Count() <= 1)
					{
						tValueToAssign = Convert.ToByte(p.First());
					}
					else
					{
						throw new Exception("Hex Wert ist zu gross. Maximaler Hex Wert für diesen Member ist 255");
					}
				}
				else
				{
					tValueToAssign = Convert.ToByte(value);
				}

				if (tValueToAssign == _Zentralennummer)
					return;
				_Zentralennummer = tValueToAssign;
				UpdateCheckSum();
				RaisePropertyChanged("Zentralennummer");
			}
		}

		[Category("Bitmaske zum Member \"ControlUnit\""), Browsable(true)]
		public CONTROL_UNIT ControlUnit
		{
			// Import stores any 16-bit number into the field. This getter reports it only if
			// Enum.IsDefined accepts it. Otherwise it returns the smallest defined member, while
			// the field and Export keep the raw value.
			get
			{
				CONTROL_UNIT p;
				if (Enum.TryParse(_ControlUnit.ToString(), out p))
				{
					if (Enum.IsDefined(new CONTROL_UNIT().GetType(), _ControlUnit))
					{
						return _ControlUnit;
					}
				}
				// The defined values are sorted ascending, and the first is returned. For an enum
				// with no members FirstOrDefault yields default, which is zero.
				return Enum.GetValues(new CONTROL_UNIT().GetType()).Cast<CONTROL_UNIT>().OrderBy(x => x).FirstOrDefault();
			}
			// Unlike the text setters, the enum setters have no equality check, so every
			// assignment recomputes the checksum and raises PropertyChanged.
			set { _ControlUnit = value; UpdateCheckSum(); RaisePropertyChanged("ControlUnit"); }
		}

		[Category("Bitmaske zum Member \"Detector\""), Browsable(true)]
		public DETEKTOR Detector
		{
			get
			{
				DETEKTOR p;
				if (Enum.TryParse(_Detector.ToString(), out p))
				{
					if (Enum.IsDefined(new DETEKTOR().GetType(), _Detector))
					{
						return _Detector;
					}
				}
				return Enum.GetValues(new DETEKTOR().GetType()).Cast<DETEKTOR>().OrderBy(x => x).FirstOrDefault();
			}
			set { _Detector = value; UpdateCheckSum(); RaisePropertyChanged("Detector"); }
		}

		[Category("Bitmaske zum Member \"PowerSupply\""), Browsable(true)]
		public POWER_SUPPLY PowerSupply
		{
			get
			{
				POWER_SUPPLY p;
				if (Enum.TryParse(_PowerSupply.ToString(), out p))
				{
					if (Enum.IsDefined(new POWER_SUPPLY().GetType(), _PowerSupply))
					{
						return _PowerSupply;
					}
				}
				return Enum.GetValues(new POWER_SUPPLY().GetType()).Cast<POWER_SUPPLY>().OrderBy(x => x).FirstOrDefault();
			}
			set { _PowerSupply = value; UpdateCheckSum(); RaisePropertyChanged("PowerSupply"); }
		}

		[Category("Bitmaske zum Member \"Tank\""), Browsable(true)]
		public TANK Tank
		{
			get
			{
				TANK p;
				if (Enum.TryParse(_Tank.ToString(), out p))
				{
					if (Enum.IsDefined(new TANK().GetType(), _Tank))
					{
						return _Tank;
					}
				}
				return Enum.GetValues(new TANK().GetType()).Cast<TANK>().OrderBy(x => x).FirstOrDefault();
			}
			set { _Tank = value; UpdateCheckSum(); RaisePropertyChanged("Tank"); }
		}

		[Category("Bitmaske zum Member \"AE\""), Browsable(true)]
		public AE AE
		{
			get
			{
				AE p;
				if (Enum.TryParse(_AE.ToString(), out p))
				{
					if (Enum.IsDefined(new AE().GetType(), _AE))
					{
						return _AE;
					}
				}
				return Enum.GetValues(new AE().GetType()).Cast<AE>().OrderBy(x => x).FirstOrDefault();
			}
			set { _AE = value; UpdateCheckSum(); RaisePropertyChanged("AE"); }
		}


		[ReadOnly(false), Browsable(true), Category("Struktur \"TKDAllgemein\""), Description("Typ:                  signed 8-Bit\nStellenwert:       Basis16\nBeschreibung:  -5...-1 ich bin Slave 5-1, 0 keine Slaves (ich bin Master),1 vorhanden (Verbindung ueberwachen)")]
		public string Slave
		{
			get { return Convert.ToString(_Slave); }
			set
			{
				// Decimal only. Convert.ToSByte accepts -128...127, for example "-5" stores 0xFB
				// as the exported byte.
				if (Convert.ToSByte(value) == _Slave)
					return;
				_Slave = Convert.ToSByte(value);
				UpdateCheckSum();
				RaisePropertyChanged("Slave");
			}
		}

		[Category("Bitmaske zum Member \"NW\""), Browsable(true)]
		public NW NW
		{
			get
			{
				NW p;
				if (Enum.TryParse(_NW.ToString(), out p))
				{
					if (Enum.IsDefined(new NW().GetType(), _NW))
					{
						return _NW;
					}
				}
				return Enum.GetValues(new NW().GetType()).Cast<NW>().OrderBy(x => x).FirstOrDefault();
			}
			set { _NW = value; UpdateCheckSum(); RaisePropertyChanged("NW"); }
		}


		[ReadOnly(false), Browsable(true), Category("Struktur \"TKDAllgemein\""), Description("Typ:                  unsigned 32-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 4294967295\nBeschreibung:  Datum der letzten Uebertragung KDF")]
		public string ProgramDate
		{
			get { return Convert.ToString(_ProgramDate); }
			set
			{
				uint tValueToAssign;
				if (value.EndsWith(", d", true, System.Globalization.CultureInfo.InvariantCulture))
				{
					// The hex form allows up to eight digits here, for example "FFFFFFFF, d" gives
					// 4294967295.
					tValueToAssign = uint.Parse(value.Replace(", d", ""), System.Globalization.NumberStyles.AllowHexSpecifier);

				}
				else if (value.EndsWith("b") && value.Contains("b"))
				{
					// The binary form is limited to a single byte even though the field is 32 bits
					// wide.
					byte[] p = DataClasses_Help.BinaryFormatter(value.Substring(0, value.Length - 2 - 1));
					if (p.Count() <= 1)
					{
						tValueToAssign = Convert.ToUInt32(p.First());
					}
					else
					{
						throw new Exception("Hex Wert ist zu gross. Maximaler Hex Wert für diesen Member ist 255");
					}
				}
				else
				{
					tValueToAssign = Convert.ToUInt32(value);
				}

				if (tValueToAssign == _ProgramDate)
					return;
				_ProgramDate = tValueToAssign;
				UpdateCheckSum();
				RaisePropertyChanged("ProgramDate");
			}
		}


		[ReadOnly(false), Browsable(true), Category("Struktur \"TKDAllgemein\""), Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 255\nBeschreibung:  Geraetenummer")]
		public string DeviceNr
		{
			get { return Convert.ToString(_DeviceNr); }
			set
			{
				byte tValueToAssign;
				if (value.EndsWith(", d", true, System.Globalization.CultureInfo.InvariantCulture))
				{
					tValueToAssign = byte.Parse(value.Replace(", d", ""), System.Globalization.NumberStyles.AllowHexSpecifier);

				}
				else if (value.EndsWith("b") && value.Contains("b"))
				{
					byte[] p = DataClasses_Help.BinaryFormatter(value.Substring(0, value.Length - 2 - 1));
					if (p.Count() <= 1)
					{
						tValueToAssign = Convert.ToByte(p.First());
					}
					else
					{
						throw new Exception("Hex Wert ist zu gross. Maximaler Hex Wert für diesen Member ist 255");
					}
				}
				else
				{
					tValueToAssign = Convert.ToByte(value);
				}

				if (tValueToAssign == _DeviceNr)
					return;
				_DeviceNr = tValueToAssign;
				UpdateCheckSum();
				RaisePropertyChanged("DeviceNr");
			}
		}


		[ReadOnly(false), Browsable(true), Category("Struktur \"TKDAllgemein\""), Description("Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  Loeschverzoegerung")]
		public string ExtinctionDelay
		{
			get { return Convert.ToString(_ExtinctionDelay); }
			set
			{
				UInt16 tValueToAssign;
				if (value.EndsWith(", d", true, System.Globalization.CultureInfo.InvariantCulture))
				{
					tValueToAssign = UInt16.Parse(value.Replace(", d", ""), System.Globalization.NumberStyles.AllowHexSpecifier);

				}
				else if (value.EndsWith("b") && value.Contains("b"))
				{
					byte[] p = DataClasses_Help.BinaryFormatter(value.Substring(0, value.Length - 2 - 1));
					if (p.Count() <= 1)
					{
						tValueToAssign = Convert.ToUInt16(p.First());
					}
					else
					{
						throw new Exception("Hex Wert ist zu gross. Maximaler Hex Wert für diesen Member ist 255");
					}
				}
				else
				{
					tValueToAssign = Convert.ToUInt16(value);
				}

				if (tValueToAssign == _ExtinctionDelay)
					return;
				_ExtinctionDelay = tValueToAssign;
				UpdateCheckSum();
				RaisePropertyChanged("ExtinctionDelay");
			}
		}

		[ReadOnly(true), Browsable(true), Category("Struktur \"TKDAllgemein\""), Description("Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nBeschreibung:   ")]
		public string CheckSum
		{
			get { return Convert.ToString(_checkSum); }
			set
			{
				if (Convert.ToByte(value) == _checkSum)
					return;
				// The assigned value is stored, but the following UpdateCheckSum overwrites it
				// with the sum computed from the fields. After this setter the checksum always
				// reflects the current data.
				_checkSum = Convert.ToByte(value);
				UpdateCheckSum();
				RaisePropertyChanged("CheckSum");
			}
		}


		//---------------------------------------------------------------------------------------------


		public void Export(EndianBinaryWriter binaryWriter)
		{
			// Writes the fields in the fixed order that Import reads them. The checksum is not
			// included; GetCheckSum writes it separately after this output.
			binaryWriter.Write((byte)(_ident & 0xFF));
			binaryWriter.Write(_fieldNum);
			binaryWriter.Write(_Address);
			binaryWriter.Write(_SIObaud);
			binaryWriter.Write((byte)(_SIOparity & 0xFF));
			binaryWriter.Write((byte)(_Protocol & 0xFF));
			// Writes all eight Spez bytes. The Dummy setter's padding keeps this at exactly eight.
			binaryWriter.Write(_dummy.Select(b => (byte)(b & 0xFF)).ToArray());
			binaryWriter.Write((byte)(_Zentralennummer & 0xFF));
			// Each enum field is written as 16 bits, matching the short that Import reads back.
			binaryWriter.Write((UInt16)_ControlUnit);
			binaryWriter.Write((UInt16)_Detector);
			binaryWriter.Write((UInt16)_PowerSupply);
			binaryWriter.Write((UInt16)_Tank);
			binaryWriter.Write((UInt16)_AE);
			// The signed value is masked to its low byte, for example -5 becomes 0xFB.
			binaryWriter.Write((byte)(_Slave & 0xFF));
			binaryWriter.Write((UInt16)_NW);
			binaryWriter.Write(_ProgramDate);
			binaryWriter.Write((byte)(_DeviceNr & 0xFF));
			binaryWriter.Write(_ExtinctionDelay);
			// Unknown bytes follow ExtinctionDelay, which is the same place Import found them, so
			// a round trip keeps the record's layout.
			if (unknownBytes.Count() > 0)
			{
				binaryWriter.Write(unknownBytes.Select(b => (byte)(b & 0xFF)).ToArray());
			}
		}

		public Int32 GetLenght()
		{
			// The full record length including the checksum byte, for example 39 with no unknown
			// bytes, or 42 with three.
			return _cBasis + unknownBytes.Count();
		}

		public byte GetIdent() { return _ident; }

		public UInt16 GetFieldNum() { return _fieldNum; }

		/// <summary>
		/// Sets the field directly without recomputing the checksum or raising an event, unlike the
		/// FieldNum property.
		/// </summary>
		public void SetFieldNum(UInt16 fieldNum) { _fieldNum = fieldNum; }

		public void SetInternNumberOfInstance(int i) { iInternNumberOfInstance = i; }

		public int GetInternNumberOfInstance() { return iInternNumberOfInstance; }

		/// <summary>
		/// Returns the live list, so changes made by the caller alter what Export writes, without a
		/// checksum update.
		/// </summary>
		public System.Collections.Generic.List<byte> GetUnknownBytes() { return unknownBytes; }

		public void SetUnknownBytes(System.Collections.Generic.List<byte> elementBytes)
		{
			// Stores a copy, so later changes to the caller's list do not affect this record. A
			// null argument makes ToList throw.
			unknownBytes = elementBytes.ToList();
		}

		public void GetCheckSum(EndianBinaryWriter binaryWriter, EndianBitConverter _endian)
		{
			// Exports the fields into a scratch stream with the caller's byte order, sums every
			// byte, and writes the negated low byte to the real writer.
			var m = new MemoryStream() { };
			EndianBinaryWriter binaryWriterForWriteCheckSum = new EndianBinaryWriter(_endian, m);
			Export(binaryWriterForWriteCheckSum);
			// Rewinds the stream so the loop reads back what Export just wrote.
			binaryWriterForWriteCheckSum.BaseStream.Position = 0;

			int x = 0;
			int y = 0;
			// Adds each byte as 0...255 into an int. The count of bytes read equals the stream
			// length, so every exported byte is summed once.
			while (y < binaryWriterForWriteCheckSum.BaseStream.Length)
			{
				x += System.Convert.ToInt32(binaryWriterForWriteCheckSum.BaseStream.ReadByte());
				y += 1;
			}
			// The negated sum masked to eight bits makes all bytes plus the checksum total a
			// multiple of 256. Example: a sum of 0x1234 gives 0xCC, and 0x34 + 0xCC = 0x100.
			binaryWriter.Write((byte)((-x) & 0xFF));
		}

		public void UpdateCheckSum()
		{
			var m = new MemoryStream() { };
			// Little-endian is fixed here. A byte sum does not depend on byte order, so the result
			// matches GetCheckSum for either endianness.
			EndianBinaryWriter binaryWriterForWriteCheckSum = new EndianBinaryWriter(EndianBitConverter.Little, m);

			Export(binaryWriterForWriteCheckSum);
			binaryWriterForWriteCheckSum.BaseStream.Position = 0;

			int x = 0;
			int y = 0;
			while (y < binaryWriterForWriteCheckSum.BaseStream.Length)
			{
				x += System.Convert.ToInt32(binaryWriterForWriteCheckSum.BaseStream.ReadByte());
				y += 1;
			}
			// Stores the checksum rather than writing it. Every property setter calls this, but
			// Import, SetFieldNum and SetUnknownBytes do not.
			_checkSum = (byte)((-x) & 0xFF);
		}

		public void Import(EndianBinaryReader br, ref UInt32 lenght)
		{
			// A zero length reads nothing and leaves every field as it was.
			if (lenght > 0)
			{
				// Each DataClasses_Help.ReadValue call receives lenght by reference. The loop for
				// unknown bytes below stops only when lenght reaches 1, so it depends on these
				// reads counting it down.
				_ident = DataClasses_Help.ReadValue<byte>(br, ref lenght);
				_fieldNum = DataClasses_Help.ReadValue<UInt16>(br, ref lenght);
				_Address = DataClasses_Help.ReadValue<UInt16>(br, ref lenght);
				_SIObaud = DataClasses_Help.ReadValue<UInt16>(br, ref lenght);
				_SIOparity = DataClasses_Help.ReadValue<byte>(br, ref lenght);
				_Protocol = DataClasses_Help.ReadValue<byte>(br, ref lenght);

				// Reads as many bytes as _dummy holds, which is eight after construction,
				// overwriting the existing array in place.
				for (int i = 0; i < _dummy.Count(); i+=1)
				{
					_dummy[i] = DataClasses_Help.ReadValue<byte>(br, ref lenght);
				}

				_Zentralennummer = DataClasses_Help.ReadValue<byte>(br, ref lenght);
				// Each enum is read as a 16-bit short and converted with Enum.ToObject. Undefined
				// numbers are stored unchanged, and the getters then report a fallback.
				_ControlUnit = (CONTROL_UNIT)Enum.ToObject(typeof(CONTROL_UNIT), DataClasses_Help.ReadValue<short>(br, ref lenght));
				_Detector = (DETEKTOR)Enum.ToObject(typeof(DETEKTOR), DataClasses_Help.ReadValue<short>(br, ref lenght));
				_PowerSupply = (POWER_SUPPLY)Enum.ToObject(typeof(POWER_SUPPLY), DataClasses_Help.ReadValue<short>(br, ref lenght));
				_Tank = (TANK)Enum.ToObject(typeof(TANK), DataClasses_Help.ReadValue<short>(br, ref lenght));
				_AE = (AE)Enum.ToObject(typeof(AE), DataClasses_Help.ReadValue<short>(br, ref lenght));
				// Read as sbyte so values such as 0xFB come back as -5.
				_Slave = DataClasses_Help.ReadValue<sbyte>(br, ref lenght);
				_NW = (NW)Enum.ToObject(typeof(NW), DataClasses_Help.ReadValue<short>(br, ref lenght));
				_ProgramDate = DataClasses_Help.ReadValue<UInt32>(br, ref lenght);
				_DeviceNr = DataClasses_Help.ReadValue<byte>(br, ref lenght);
				_ExtinctionDelay = DataClasses_Help.ReadValue<UInt16>(br, ref lenght);

				// Anything left after the known fields but the last byte, the checksum, is kept as
				// unknown bytes and reported, so the next Export reproduces it.
				if (lenght != 1)
				{
					unknownBytes.Clear();
					// Reads every byte except the last one counted by lenght, which is the
					// checksum read below. Example: with lenght 4 here, three bytes go to
					// unknownBytes.
					while (lenght > 1)
					{
						unknownBytes.Add(DataClasses_Help.ReadValue<byte>(br, ref lenght));
					}

					// Reports the record by its identifier character and field number. The branch
					// is also taken when lenght is 0, in which case no bytes are read but the
					// message still appears.
					InvokeUpdateInfoBoxEvent(string.Format("Unbekannte Bytes bei \"{0}__{1}\" gefunden. Die gefundenen Bytes werden in die KDF-Datei gespeichert, sodass die KDF-Datei gleich im Aufbau bleibt.", (char)GetIdent(), GetFieldNum()), System.Drawing.Color.Red, 1, CreateEvents.InformationsTyp.ERROR);
				}
				else
				{
					unknownBytes.Clear();
				}

				// Takes the checksum as stored in the stream, without recomputing it and without
				// counting it against lenght.
				_checkSum = br.ReadByte();
			}
		}
		
		//--------------------------------------



		public enum MemberKey
		{
			/// <summary>
			/// One key per stored field, listed in the order Export writes them. Each key indexes
			/// the metadata dictionary.
			/// </summary>
			ident
			, fieldNum
			, Address
			, SIObaud
			, SIOparity
			, Protocol
			, dummy
			, Zentralennummer
			, ControlUnit
			, Detector
			, PowerSupply
			, Tank
			, AE
			, Slave
			, NW
			, ProgramDate
			, DeviceNr
			, ExtinctionDelay
			, checkSum
		}

		/// <summary>
		/// Keyed by MemberKey, with one entry per field, added in the constructor.
		/// </summary>
		static System.Collections.Generic.Dictionary<MemberKey, MemberMetaData> MemberDataAndMetaDictonary;

		public bool checkMember(string value
			, MemberKey MemberKey)
		{
			long tValueToCheck;
			// Only decimal text parses here. Hex or binary forms that the setters accept, such as
			// "1A, d", make checkMember return false.
			if (long.TryParse(value, out tValueToCheck))
			{
				// Both bounds are widened to long so that every range fits, from -128 for Slave up
				// to 0xffffffff for ProgramDate. Example: "300" for SIOparity exceeds 0xff, so the
				// result is false.
				if (tValueToCheck >= Convert.ToInt64(MemberDataAndMetaDictonary[MemberKey].Min)
					&& tValueToCheck <= Convert.ToInt64(MemberDataAndMetaDictonary[MemberKey].Max))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Static, but it reads the dictionary created by the constructor. If no instance was
		/// constructed, the dictionary is null and this call throws.
		/// </summary>
		public static string getMinOfMember(MemberKey MemberKey)
		{
			return (MemberDataAndMetaDictonary[MemberKey].Min).ToString();
		}

		public static string getMaxOfMember(MemberKey MemberKey)
		{
			return (MemberDataAndMetaDictonary[MemberKey].Max).ToString();
		}

		public bool getVisibleOfMember(MemberKey MemberKey)
		{
			return (MemberDataAndMetaDictonary[MemberKey].Visible);
		}
		
		public string getAdressOfMember(MemberKey MemberKey)
		{
			return (MemberDataAndMetaDictonary[MemberKey].Adress);
		}

		public string getDenominationalNumberSystemOfMember(MemberKey MemberKey)
		{
			return (MemberDataAndMetaDictonary[MemberKey].DenominationalNumberSystem);
		}

		//-------------------------------------------------------------------------------------------------
		// Helpfunctions
		//-------------------------------------------------------------------------------------------------

		private void RaisePropertyChanged(string propertyName)
		{
			// Raised only when a subscriber exists. After DeepClone or other deserialization the
			// handler field starts as null.
			if (PropertyChangedEventHandler != null)
				PropertyChangedEventHandler(this, new PropertyChangedEventArgs(propertyName));
		}
				
		/// <summary>
		/// Copies the whole object graph through a BinaryFormatter round trip. The copy gets its
		/// own _dummy array and unknownBytes list, while the static metadata dictionary stays
		/// shared.
		/// </summary>
		public TKDAllgemein DeepClone()
		{
			using (var stream = new MemoryStream())
			{
				var formatter = new BinaryFormatter();
				// Serialization throws if Tag1 or Tag2 holds an object whose type is not
				// serializable.
				formatter.Serialize(stream, this);
				stream.Seek(0, SeekOrigin.Begin);
				return (TKDAllgemein)formatter.Deserialize(stream);
			}
		}

	}
}
