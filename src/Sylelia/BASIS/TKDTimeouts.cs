/*
 * Holds one timeout record in a fixed binary layout: a byte ident, a 16-bit field number, twelve
 * 16-bit time values and a trailing checksum byte, plus any extra bytes found after the known
 * fields. Import fills the fields from an EndianBinaryReader, and Export writes them back in the
 * same order without the checksum. GetCheckSum and UpdateCheckSum run Export into a memory stream
 * and derive the checksum byte from part of that output. The string properties let a property grid
 * edit the values; each accepted change recomputes the checksum and then raises PropertyChanged. A
 * static metadata dictionary, rebuilt by every constructor call, supplies the per-member limits
 * used by checkMember and the lookup methods.
 */
namespace SYLELIA.BASIS
{
	using Sylelia;
	using App2;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Drawing;
	using System.Collections.ObjectModel;
	using System.Runtime.Serialization.Formatters.Binary;
	

	/// <summary>
	/// Serializable so that DeepClone can copy the record with BinaryFormatter; every instance
	/// field goes into that copy, including unknownBytes, tag1 and tag2.
	/// </summary>
	[Serializable]
	public class TKDTimeouts :
		Collective,
		KDFExport,
		KDFImport,
		INotifyPropertyChanged
	{
		/// <summary>
		/// One key per stored value, in Export order, including the checksum; the keys index the
		/// shared metadata dictionary.
		/// </summary>
		public enum MemberKey
		{
			ident,
			fieldNum,
			TimeOut_Blaettern,
			TimeOut_Menue,
			TimeOut_Anzeige,
			TimeOut_Programm,
			TimeOut_Meldung,
			TimeOut_Code,
			TimeOut_Edit,
			TimeOut_Test,
			Time_AkkuStoer,
			Time_NetzStoer,
			Time_Wartung,
			Time_Akkutausch,
		checkSum
		};
		#region Events
		
		/// <summary>
		/// The event is static, so it is shared by every instance: Import raises it for whichever
		/// record has trailing data, and a handler stays attached until it is removed.
		/// </summary>
		public static event
			CreateEvents.UpdateInfoBoxEventHandler UpdateInfoBoxEvent;

		/// <summary>
		/// The field target keeps the delegate out of serialization. A DeepClone copy therefore
		/// starts with no PropertyChanged subscribers, and the subscribers do not need to be
		/// serializable.
		/// </summary>
		[field: NonSerialized()]
		public event
			PropertyChangedEventHandler PropertyChanged;
		
				
		/// <summary>
		/// Lets outside code raise the static info-box event; it does nothing when no handler is
		/// attached.
		/// </summary>
		public static void
			InvokeUpdateInfoBoxEvent(
				string _text,
				Color _linecolor,
				byte _newlinesaftertext,
				CreateEvents.InformationsTyp _linetyp )
		{
			// The handler is copied to a local first, so the null check and the call see the same
			// delegate even if a handler is removed in between.
			CreateEvents.UpdateInfoBoxEventHandler	evt		= UpdateInfoBoxEvent;
			if( evt != null )
				evt( _text, _linecolor, _newlinesaftertext, _linetyp );
		}
		#endregion
		/// <summary>
		/// Kopie des Balas, aber zweckgebundene Felder gehen verloren
		/// </summary>
		#region shallowCopy
		public TKDTimeouts DeepClone()
		{
			using( var ms = new MemoryStream() )
			{
				// Serialize throws a SerializationException if tag1, tag2 or any other referenced
				// object is not serializable.
				var formatter = new BinaryFormatter();
				formatter.Serialize( ms, this );
				// The stream is rewound to its start; otherwise Deserialize would begin reading at
				// the end of what was just written.
				ms.Position = 0;

				// Deserialization does not run the constructor. The copy keeps the serialized
				// field values, and the static metadata dictionary is left as it is.
				return ( TKDTimeouts )formatter.Deserialize( ms );
			}
		}
		#endregion


		/// <summary>
		/// Listen, Arrays der Feldnummer und deren FirstLast-Segmentzuordnung
		/// </summary>
		#region Variable Declaration

		const int		_lastSegmentNum			= ( int )0x1C;
						/// <summary>
						/// Only SetInternNumberOfInstance and GetInternNumberOfInstance use this
						/// field here. Export and Import skip it, but DeepClone copies it.
						/// </summary>
						public int				iInternNumberOfInstance;
		/// <summary>
		/// These fields are declared in Export and Import order. A change to one field means
		/// changing both methods, GetLenght and the Adress metadata together.
		/// </summary>
		byte			_ident;
		ushort			_fieldNum;
		ushort			_TimeOut_Blaettern;
		ushort			_TimeOut_Menue;
		ushort			_TimeOut_Anzeige;
		ushort			_TimeOut_Programm;
		ushort			_TimeOut_Meldung;
		ushort			_TimeOut_Code;
		ushort			_TimeOut_Edit;
		ushort			_TimeOut_Test;
		ushort			_Time_AkkuStoer;
		ushort			_Time_NetzStoer;
		ushort			_Time_Wartung;
		ushort			_Time_Akkutausch;
		/// <summary>
		/// Export does not write the checksum, and it stays 0 after construction until
		/// UpdateCheckSum, Import or the CheckSum setter sets it.
		/// </summary>
		byte			_checkSum;

		/// <summary>
		/// Holds the bytes between the last time value and the checksum. Export writes them back in
		/// place, and GetLenght counts them.
		/// </summary>
		public	List<byte>		unknownBytes				= new List<byte>();
		/// <summary>
		/// Caller-owned slots: they are not exported and not in the checksum, but DeepClone
		/// serializes them.
		/// </summary>
		object			tag1;
		object			tag2;

		#region Dictionary holder

		/// <summary>
		/// Static, so all instances share one dictionary. It is null until the first constructor
		/// runs, so the static getMinOfMember and getMaxOfMember throw a NullReferenceException
		/// before any TKDTimeouts exists.
		/// </summary>
		private static Dictionary<MemberKey, MemberMetaData>
		metaDataDictionary;

		public
		TKDTimeouts()
		{
			// Each start value is one Int32 read from BinaryResources at offsets 4 apart, then
			// narrowed by the cast. Only the low bits survive, so 70000 cast to ushort would give
			// 4464. _fieldNum has no resource entry and starts at 0.
			_ident				= ( byte )BinaryResources.ReadInt32( 13428 );
			_TimeOut_Blaettern	= ( ushort )BinaryResources.ReadInt32( 13432 );
			_TimeOut_Menue		= ( ushort )BinaryResources.ReadInt32( 13436 );
			_TimeOut_Anzeige	= ( ushort )BinaryResources.ReadInt32( 13440 );
			_TimeOut_Programm	= ( ushort )BinaryResources.ReadInt32( 13444 );
			_TimeOut_Meldung	= ( ushort )BinaryResources.ReadInt32( 13448 );
			_TimeOut_Code		= ( ushort )BinaryResources.ReadInt32( 13452 );
			_TimeOut_Edit		= ( ushort )BinaryResources.ReadInt32( 13456 );
			_TimeOut_Test		= ( ushort )BinaryResources.ReadInt32( 13460 );
			_Time_AkkuStoer		= ( ushort )BinaryResources.ReadInt32( 13464 );
			_Time_NetzStoer		= ( ushort )BinaryResources.ReadInt32( 13468 );
			_Time_Wartung		= ( ushort )BinaryResources.ReadInt32( 13472 );
			_Time_Akkutausch	= ( ushort )BinaryResources.ReadInt32( 13476 );

			// Every new instance replaces the shared dictionary with a fresh one, so the Add calls
			// below never meet a duplicate key.
			metaDataDictionary
				= new Dictionary<MemberKey, MemberMetaData>();




			// Min and Max follow the field width, 0 to 255 for a byte and 0 to 65535 for a ushort;
			// checkMember enforces these bounds.
			MemberMetaData
			ident
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 255,
				Visible	= true,
				Adress	= "A1",
				DenominationalNumberSystem	= "Dez",
			};

			metaDataDictionary.Add( MemberKey.ident, ident );

			MemberMetaData
			fieldNum
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 65535,
				Visible	= true,
				Adress	= "A2",
				DenominationalNumberSystem	= "Dez",
			};

			metaDataDictionary.Add( MemberKey.fieldNum, fieldNum );

			// Each Adress number equals the field's byte offset in the Export layout plus one.
			// Ident at offset 0 is A1 and fieldNum at offset 1 is A2; TimeOut_Blaettern at offset
			// 3 is A4, and each later 16-bit value adds 2, up to Time_Akkutausch at offset 25 as
			// A26.
			MemberMetaData
			TimeOut_Blaettern
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 65535,
				Visible	= true,
				Adress	= "A4",
				DenominationalNumberSystem	= "Dez",
			};

			metaDataDictionary.Add( MemberKey.TimeOut_Blaettern, TimeOut_Blaettern );

			MemberMetaData
			TimeOut_Menue
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 65535,
				Visible	= true,
				Adress	= "A6",
				DenominationalNumberSystem	= "Dez",
			};

			metaDataDictionary.Add( MemberKey.TimeOut_Menue, TimeOut_Menue );

			MemberMetaData
			TimeOut_Anzeige
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 65535,
				Visible	= true,
				Adress	= "A8",
				DenominationalNumberSystem	= "Dez",
			};

			metaDataDictionary.Add( MemberKey.TimeOut_Anzeige, TimeOut_Anzeige );

			MemberMetaData
			TimeOut_Programm
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 65535,
				Visible	= true,
				Adress	= "A10",
				DenominationalNumberSystem	= "Dez",
			};

			metaDataDictionary.Add( MemberKey.TimeOut_Programm, TimeOut_Programm );

			MemberMetaData
			TimeOut_Meldung
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 65535,
				Visible	= true,
				Adress	= "A12",
				DenominationalNumberSystem	= "Dez",
			};

			metaDataDictionary.Add( MemberKey.TimeOut_Meldung, TimeOut_Meldung );

			MemberMetaData
			TimeOut_Code
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 65535,
				Visible	= true,
				Adress	= "A14",
				DenominationalNumberSystem	= "Dez",
			};

			metaDataDictionary.Add( MemberKey.TimeOut_Code, TimeOut_Code );

			MemberMetaData
			TimeOut_Edit
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 65535,
				Visible	= true,
				Adress	= "A16",
				DenominationalNumberSystem	= "Dez",
			};

			metaDataDictionary.Add( MemberKey.TimeOut_Edit, TimeOut_Edit );

			MemberMetaData
			TimeOut_Test
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 65535,
				Visible	= true,
				Adress	= "A18",
				DenominationalNumberSystem	= "Dez",
			};

			metaDataDictionary.Add( MemberKey.TimeOut_Test, TimeOut_Test );

			MemberMetaData
			Time_AkkuStoer
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 65535,
				Visible	= true,
				Adress	= "A20",
				DenominationalNumberSystem	= "Dez",
			};

			metaDataDictionary.Add( MemberKey.Time_AkkuStoer, Time_AkkuStoer );

			MemberMetaData
			Time_NetzStoer
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 65535,
				Visible	= true,
				Adress	= "A22",
				DenominationalNumberSystem	= "Dez",
			};

			metaDataDictionary.Add( MemberKey.Time_NetzStoer, Time_NetzStoer );

			MemberMetaData
			Time_Wartung
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 65535,
				Visible	= true,
				Adress	= "A24",
				DenominationalNumberSystem	= "Dez",
			};

			metaDataDictionary.Add( MemberKey.Time_Wartung, Time_Wartung );

			MemberMetaData
			Time_Akkutausch
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 65535,
				Visible	= true,
				Adress	= "A26",
				DenominationalNumberSystem	= "Dez",
			};

			metaDataDictionary.Add( MemberKey.Time_Akkutausch, Time_Akkutausch );

			// Only the checksum takes its address from the string resource table instead of a
			// literal.
			MemberMetaData
			checkSum
				= new MemberMetaData
			{
				Min	= 0,
				Max
					= 255,
				Visible	= true,
				Adress	= StringResources.ReadString( 36005 ),
				DenominationalNumberSystem	= "Dez",
			};

			// After this Add, all fifteen MemberKey values have an entry, so a lookup by any
			// defined key finds one.
			metaDataDictionary.Add( MemberKey.checkSum, checkSum );


		}
		#endregion
		#endregion
		#region Methods

		/// <summary>
		/// Browsable(false) hides the tag from the property grid.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public object Tag1
		{
			get
			{
				
				return
						(object)
					tag1;
			}
			// This setter raises PropertyChanged on every assignment, even of the same object. It
			// leaves the checksum alone because tags are not exported.
			set
			{
				tag1 = value;
				NotifyPropertyChanged( "Tag1" ); // notify
			}
		}
		[System.ComponentModel.Browsable( false )]
		public object Tag2
		{
			get
			{
				
				return
						(object)
					tag2;
			}
			set
			{
				tag2 = value;
				NotifyPropertyChanged( "Tag2" ); // notify
			}
		}
		/// <summary>
		/// Ident has only a getter; _ident changes only in the constructor and in Import.
		/// </summary>
		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( true )]
		[System.ComponentModel.Description( "Typ:                  unsigned 8-Bit\nBeschreibung:  " )]
		public byte Ident
		{
			get
			{
				return
					_ident;
			}
		}

		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( false )]
		[System.ComponentModel.Description( "Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  " )]
		public string FieldNum
		{
			// Convert.ToUInt16 reads decimal text. It throws FormatException for non-numeric text
			// and OverflowException for negative input or values above 65535, such as "65536";
			// nothing is assigned then.
			set
			{
				// FieldNum goes through Convert.ToUInt16 only. Unlike the time values, it has no
				// "0x" or character-literal handling here.
				ushort val						= Convert.ToUInt16( value );
				if( val == _fieldNum )
					return;
				_fieldNum				= val;
				UpdateCheckSum();
				NotifyPropertyChanged( "FieldNum" ); // notify
			}
			// Returns decimal text, so the text shown in a grid parses back to the same value
			// through the setter.
			get
			{
				return
					Convert.ToString( _fieldNum );
			}
		}

		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( false )]
		[System.ComponentModel.Description( "Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  " )]
		public string TimeOut_Blaettern
		{
			// Accepts three input forms: hex with a "0x" prefix, a delimited single character, or
			// plain decimal text. A parse error throws before any field is changed.
			set
			{
				ushort
				iVal;

				// The prefix check ignores case, so "0X1f" gives 31. The rest must be hex digits
				// only, and "0x10000" throws OverflowException.
				if( value.StartsWith( "0x", true, CultureInfo.InvariantCulture ) )
				{
					iVal				= ushort.Parse( value.Remove( 0, 2 ), NumberStyles.HexNumber );
				}
				else if( value.StartsWith( StringResources.ReadString( 32460 ) ) )
				{
					// Only text that both starts and ends with the resource string is taken as a
					// delimited character. Text that only starts with it falls through to decimal
					// parsing.
					if( value.EndsWith( StringResources.ReadString( 32460 ) ) )
					{
						// Remove(0, 1) leaves Length - 1 characters, and index value.Length - 2 is
						// the last of them. One character is stripped from each end, so a
						// three-character input keeps only its middle one.
						byte[]	bytes
									= Encoding.Default.GetBytes( value.Remove( 0, 1 ).Remove( value.Length - 2, 1 ) );
						// Up to two encoded bytes are accepted, but only the first becomes the
						// value. A middle character whose default-encoding byte is 65 gives 65,
						// and an empty middle makes First throw InvalidOperationException.
						if( bytes.Count() <= 2 )
						{
							iVal				= Convert.ToUInt16( bytes.First() );
						}
						else
						{
							// Three or more encoded bytes end the set with this exception, and the
							// stored value is kept.
							throw new Exception( "Fehler bei der Convert falscher Rückgabewert" );
						}
					}
					else
						iVal			= Convert.ToUInt16( value );
				}
				else
					iVal			= Convert.ToUInt16( value );
				// An unchanged value returns early, so the checksum is not updated and no change
				// notice goes out.
				if( iVal == _TimeOut_Blaettern )
					return;
				_TimeOut_Blaettern		= iVal;
				// The checksum is updated before the notice, so listeners that react to the change
				// already see the new checksum.
				UpdateCheckSum();
				NotifyPropertyChanged( "TimeOut_Blaettern" ); // notify
			}
			// Returns decimal text even when the value was entered in hex, so "0x1F" reads back as
			// "31".
			get
			{
				return
					Convert.ToString( _TimeOut_Blaettern );
			}
		}

		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( false )]
		[System.ComponentModel.Description( "Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  " )]
		public string TimeOut_Menue
		{
			// Uses the same three input forms and the same order of steps as TimeOut_Blaettern.
			set
			{
				ushort
				iVal;

				if( value.StartsWith( "0x", true, CultureInfo.InvariantCulture ) )
				{
					iVal				= ushort.Parse( value.Remove( 0, 2 ), NumberStyles.HexNumber );
				}
				else if( value.StartsWith( StringResources.ReadString( 32460 ) ) )
				{
					if( value.EndsWith( StringResources.ReadString( 32460 ) ) )
					{
						byte[]	bytes
									= Encoding.Default.GetBytes( value.Remove( 0, 1 ).Remove( value.Length - 2, 1 ) );
						if( bytes.Count() <= 2 )
						{
							iVal				= Convert.ToUInt16( bytes.First() );
						}
						else
						{
							throw new Exception( "Fehler bei der Convert falscher Rückgabewert" );
						}
					}
					else
						iVal			= Convert.ToUInt16( value );
				}
				else
					iVal			= Convert.ToUInt16( value );
				// An equal value returns here, so no checksum update and no notice follow.
				if( iVal == _TimeOut_Menue )
					return;
				_TimeOut_Menue		= iVal;
				UpdateCheckSum();
				NotifyPropertyChanged( "TimeOut_Menue" ); // notify
			}
			get
			{
				return
					Convert.ToString( _TimeOut_Menue );
			}
		}

		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( false )]
		[System.ComponentModel.Description( "Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  " )]
		public string TimeOut_Anzeige
		{
			set
			{
				ushort
				iVal;

				if( value.StartsWith( "0x", true, CultureInfo.InvariantCulture ) )
				{
					// Here too, "0x" alone leaves an empty string and ushort.Parse throws
					// FormatException.
					iVal				= ushort.Parse( value.Remove( 0, 2 ), NumberStyles.HexNumber );
				}
				else if( value.StartsWith( StringResources.ReadString( 32460 ) ) )
				{
					if( value.EndsWith( StringResources.ReadString( 32460 ) ) )
					{
						byte[]	bytes
									= Encoding.Default.GetBytes( value.Remove( 0, 1 ).Remove( value.Length - 2, 1 ) );
						if( bytes.Count() <= 2 )
						{
							iVal				= Convert.ToUInt16( bytes.First() );
						}
						else
						{
							throw new Exception( "Fehler bei der Convert falscher Rückgabewert" );
						}
					}
					else
						iVal			= Convert.ToUInt16( value );
				}
				else
					iVal			= Convert.ToUInt16( value );
				if( iVal == _TimeOut_Anzeige )
					return;
				_TimeOut_Anzeige		= iVal;
				UpdateCheckSum();
				NotifyPropertyChanged( "TimeOut_Anzeige" ); // notify
			}
			get
			{
				return
					Convert.ToString( _TimeOut_Anzeige );
			}
		}

		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( false )]
		[System.ComponentModel.Description( "Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  " )]
		public string TimeOut_Programm
		{
			set
			{
				ushort
				iVal;

				// A null value throws NullReferenceException at StartsWith before any parsing.
				if( value.StartsWith( "0x", true, CultureInfo.InvariantCulture ) )
				{
					iVal				= ushort.Parse( value.Remove( 0, 2 ), NumberStyles.HexNumber );
				}
				else if( value.StartsWith( StringResources.ReadString( 32460 ) ) )
				{
					if( value.EndsWith( StringResources.ReadString( 32460 ) ) )
					{
						byte[]	bytes
									= Encoding.Default.GetBytes( value.Remove( 0, 1 ).Remove( value.Length - 2, 1 ) );
						if( bytes.Count() <= 2 )
						{
							iVal				= Convert.ToUInt16( bytes.First() );
						}
						else
						{
							throw new Exception( "Fehler bei der Convert falscher Rückgabewert" );
						}
					}
					else
						iVal			= Convert.ToUInt16( value );
				}
				else
					iVal			= Convert.ToUInt16( value );
				if( iVal == _TimeOut_Programm )
					return;
				_TimeOut_Programm		= iVal;
				UpdateCheckSum();
				NotifyPropertyChanged( "TimeOut_Programm" ); // notify
			}
			get
			{
				return
					Convert.ToString( _TimeOut_Programm );
			}
		}

		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( false )]
		[System.ComponentModel.Description( "Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  " )]
		public string TimeOut_Meldung
		{
			set
			{
				ushort
				iVal;

				if( value.StartsWith( "0x", true, CultureInfo.InvariantCulture ) )
				{
					// Hex text above FFFF throws OverflowException, and the field keeps its old
					// value.
					iVal				= ushort.Parse( value.Remove( 0, 2 ), NumberStyles.HexNumber );
				}
				else if( value.StartsWith( StringResources.ReadString( 32460 ) ) )
				{
					if( value.EndsWith( StringResources.ReadString( 32460 ) ) )
					{
						byte[]	bytes
									= Encoding.Default.GetBytes( value.Remove( 0, 1 ).Remove( value.Length - 2, 1 ) );
						if( bytes.Count() <= 2 )
						{
							iVal				= Convert.ToUInt16( bytes.First() );
						}
						else
						{
							throw new Exception( "Fehler bei der Convert falscher Rückgabewert" );
						}
					}
					else
						iVal			= Convert.ToUInt16( value );
				}
				else
					iVal			= Convert.ToUInt16( value );
				if( iVal == _TimeOut_Meldung )
					return;
				_TimeOut_Meldung		= iVal;
				UpdateCheckSum();
				NotifyPropertyChanged( "TimeOut_Meldung" ); // notify
			}
			get
			{
				return
					Convert.ToString( _TimeOut_Meldung );
			}
		}

		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( false )]
		[System.ComponentModel.Description( "Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  " )]
		public string TimeOut_Code
		{
			set
			{
				ushort
				iVal;

				if( value.StartsWith( "0x", true, CultureInfo.InvariantCulture ) )
				{
					// Spaces or other non-hex characters after the prefix make ushort.Parse throw
					// FormatException.
					iVal				= ushort.Parse( value.Remove( 0, 2 ), NumberStyles.HexNumber );
				}
				else if( value.StartsWith( StringResources.ReadString( 32460 ) ) )
				{
					if( value.EndsWith( StringResources.ReadString( 32460 ) ) )
					{
						byte[]	bytes
									= Encoding.Default.GetBytes( value.Remove( 0, 1 ).Remove( value.Length - 2, 1 ) );
						if( bytes.Count() <= 2 )
						{
							iVal				= Convert.ToUInt16( bytes.First() );
						}
						else
						{
							throw new Exception( "Fehler bei der Convert falscher Rückgabewert" );
						}
					}
					else
						iVal			= Convert.ToUInt16( value );
				}
				else
					iVal			= Convert.ToUInt16( value );
				if( iVal == _TimeOut_Code )
					return;
				_TimeOut_Code		= iVal;
				UpdateCheckSum();
				NotifyPropertyChanged( "TimeOut_Code" ); // notify
			}
			get
			{
				return
					Convert.ToString( _TimeOut_Code );
			}
		}

		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( false )]
		[System.ComponentModel.Description( "Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  " )]
		public string TimeOut_Edit
		{
			set
			{
				ushort
				iVal;

				if( value.StartsWith( "0x", true, CultureInfo.InvariantCulture ) )
				{
					// Negative decimal text such as "-1" reaches Convert.ToUInt16 and throws
					// OverflowException.
					iVal				= ushort.Parse( value.Remove( 0, 2 ), NumberStyles.HexNumber );
				}
				else if( value.StartsWith( StringResources.ReadString( 32460 ) ) )
				{
					if( value.EndsWith( StringResources.ReadString( 32460 ) ) )
					{
						byte[]	bytes
									= Encoding.Default.GetBytes( value.Remove( 0, 1 ).Remove( value.Length - 2, 1 ) );
						if( bytes.Count() <= 2 )
						{
							iVal				= Convert.ToUInt16( bytes.First() );
						}
						else
						{
							throw new Exception( "Fehler bei der Convert falscher Rückgabewert" );
						}
					}
					else
						iVal			= Convert.ToUInt16( value );
				}
				else
					iVal			= Convert.ToUInt16( value );
				if( iVal == _TimeOut_Edit )
					return;
				_TimeOut_Edit		= iVal;
				UpdateCheckSum();
				NotifyPropertyChanged( "TimeOut_Edit" ); // notify
			}
			get
			{
				return
					Convert.ToString( _TimeOut_Edit );
			}
		}

		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( false )]
		[System.ComponentModel.Description( "Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  " )]
		public string TimeOut_Test
		{
			set
			{
				ushort
				iVal;

				if( value.StartsWith( "0x", true, CultureInfo.InvariantCulture ) )
				{
					iVal				= ushort.Parse( value.Remove( 0, 2 ), NumberStyles.HexNumber );
				}
				else if( value.StartsWith( StringResources.ReadString( 32460 ) ) )
				{
					if( value.EndsWith( StringResources.ReadString( 32460 ) ) )
					{
						byte[]	bytes
									= Encoding.Default.GetBytes( value.Remove( 0, 1 ).Remove( value.Length - 2, 1 ) );
						// Two-byte encodings pass this check, but only their first byte is stored.
						if( bytes.Count() <= 2 )
						{
							iVal				= Convert.ToUInt16( bytes.First() );
						}
						else
						{
							throw new Exception( "Fehler bei der Convert falscher Rückgabewert" );
						}
					}
					else
						iVal			= Convert.ToUInt16( value );
				}
				else
					iVal			= Convert.ToUInt16( value );
				if( iVal == _TimeOut_Test )
					return;
				_TimeOut_Test		= iVal;
				UpdateCheckSum();
				NotifyPropertyChanged( "TimeOut_Test" ); // notify
			}
			get
			{
				return
					Convert.ToString( _TimeOut_Test );
			}
		}

		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( false )]
		[System.ComponentModel.Description( "Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  " )]
		public string Time_AkkuStoer
		{
			set
			{
				ushort
				iVal;

				if( value.StartsWith( "0x", true, CultureInfo.InvariantCulture ) )
				{
					iVal				= ushort.Parse( value.Remove( 0, 2 ), NumberStyles.HexNumber );
				}
				else if( value.StartsWith( StringResources.ReadString( 32460 ) ) )
				{
					if( value.EndsWith( StringResources.ReadString( 32460 ) ) )
					{
						byte[]	bytes
									= Encoding.Default.GetBytes( value.Remove( 0, 1 ).Remove( value.Length - 2, 1 ) );
						if( bytes.Count() <= 2 )
						{
							// Convert.ToUInt16 on a byte always succeeds, since 0 to 255 fits the
							// target.
							iVal				= Convert.ToUInt16( bytes.First() );
						}
						else
						{
							throw new Exception( "Fehler bei der Convert falscher Rückgabewert" );
						}
					}
					else
						iVal			= Convert.ToUInt16( value );
				}
				else
					iVal			= Convert.ToUInt16( value );
				if( iVal == _Time_AkkuStoer )
					return;
				_Time_AkkuStoer		= iVal;
				UpdateCheckSum();
				NotifyPropertyChanged( "Time_AkkuStoer" ); // notify
			}
			get
			{
				return
					Convert.ToString( _Time_AkkuStoer );
			}
		}

		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( false )]
		[System.ComponentModel.Description( "Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  " )]
		public string Time_NetzStoer
		{
			set
			{
				ushort
				iVal;

				if( value.StartsWith( "0x", true, CultureInfo.InvariantCulture ) )
				{
					iVal				= ushort.Parse( value.Remove( 0, 2 ), NumberStyles.HexNumber );
				}
				else if( value.StartsWith( StringResources.ReadString( 32460 ) ) )
				{
					if( value.EndsWith( StringResources.ReadString( 32460 ) ) )
					{
						byte[]	bytes
									= Encoding.Default.GetBytes( value.Remove( 0, 1 ).Remove( value.Length - 2, 1 ) );
						if( bytes.Count() <= 2 )
						{
							// Values from this path lie only in 0 to 255, unlike the hex and
							// decimal paths.
							iVal				= Convert.ToUInt16( bytes.First() );
						}
						else
						{
							throw new Exception( "Fehler bei der Convert falscher Rückgabewert" );
						}
					}
					else
						iVal			= Convert.ToUInt16( value );
				}
				else
					iVal			= Convert.ToUInt16( value );
				if( iVal == _Time_NetzStoer )
					return;
				_Time_NetzStoer		= iVal;
				UpdateCheckSum();
				NotifyPropertyChanged( "Time_NetzStoer" ); // notify
			}
			get
			{
				return
					Convert.ToString( _Time_NetzStoer );
			}
		}

		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( false )]
		[System.ComponentModel.Description( "Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  " )]
		public string Time_Wartung
		{
			set
			{
				ushort
				iVal;

				if( value.StartsWith( "0x", true, CultureInfo.InvariantCulture ) )
				{
					iVal				= ushort.Parse( value.Remove( 0, 2 ), NumberStyles.HexNumber );
				}
				else if( value.StartsWith( StringResources.ReadString( 32460 ) ) )
				{
					if( value.EndsWith( StringResources.ReadString( 32460 ) ) )
					{
						byte[]	bytes
									= Encoding.Default.GetBytes( value.Remove( 0, 1 ).Remove( value.Length - 2, 1 ) );
						if( bytes.Count() <= 2 )
						{
							// Same conversion as the other time setters; only the target field and
							// the notice name differ.
							iVal				= Convert.ToUInt16( bytes.First() );
						}
						else
						{
							throw new Exception( "Fehler bei der Convert falscher Rückgabewert" );
						}
					}
					else
						iVal			= Convert.ToUInt16( value );
				}
				else
					iVal			= Convert.ToUInt16( value );
				if( iVal == _Time_Wartung )
					return;
				_Time_Wartung		= iVal;
				UpdateCheckSum();
				NotifyPropertyChanged( "Time_Wartung" ); // notify
			}
			get
			{
				return
					Convert.ToString( _Time_Wartung );
			}
		}

		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( false )]
		[System.ComponentModel.Description( "Typ:                  unsigned 16-Bit\nStellenwert:       Basis16\nMin-Max Wert:   0 , 65535\nBeschreibung:  " )]
		public string Time_Akkutausch
		{
			set
			{
				ushort
				iVal;

				if( value.StartsWith( "0x", true, CultureInfo.InvariantCulture ) )
				{
					iVal				= ushort.Parse( value.Remove( 0, 2 ), NumberStyles.HexNumber );
				}
				else if( value.StartsWith( StringResources.ReadString( 32460 ) ) )
				{
					if( value.EndsWith( StringResources.ReadString( 32460 ) ) )
					{
						byte[]	bytes
									= Encoding.Default.GetBytes( value.Remove( 0, 1 ).Remove( value.Length - 2, 1 ) );
						if( bytes.Count() <= 2 )
						{
							// Same single-byte result as the other delimited-character paths.
							iVal				= Convert.ToUInt16( bytes.First() );
						}
						else
						{
							throw new Exception( "Fehler bei der Convert falscher Rückgabewert" );
						}
					}
					else
						iVal			= Convert.ToUInt16( value );
				}
				else
					iVal			= Convert.ToUInt16( value );
				if( iVal == _Time_Akkutausch )
					return;
				_Time_Akkutausch		= iVal;
				UpdateCheckSum();
				// The notice name must match the property name so that bound controls refresh this
				// value.
				NotifyPropertyChanged( "Time_Akkutausch" ); // notify
			}
			get
			{
				return
					Convert.ToString( _Time_Akkutausch );
			}
		}

		/// <summary>
		/// ReadOnly(true) blocks editing in the grid, but code can still call the setter.
		/// </summary>
		[System.ComponentModel.Category( "Struktur \"TKDTimeouts\"" )]
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.ReadOnly( true )]
		[System.ComponentModel.Description( "Typ:                  unsigned 8-Bit\nStellenwert:       Basis16\nBeschreibung:   " )]
		public string CheckSum
		{
			set
			{
				// The text is read as base 16, so "1F" gives 31, while the getter returns decimal
				// text.
				byte val						= Convert.ToByte( value, 16 );
				if( val == _checkSum )
					return;
				_checkSum				= val;
				// UpdateCheckSum then overwrites _checkSum with the value computed from the
				// current export. The stored byte ends up as that computed value, not the text
				// given, and the notice is still raised.
				UpdateCheckSum();
				NotifyPropertyChanged( "CheckSum" ); // notify
			}
			get
			{
				return
					Convert.ToString( _checkSum );
			}
		}
		#region General

		/// <summary>
		/// speichert den Datensatz mit KnownBytes und unknownBytes
		/// </summary>
		/// <param name="binaryWriter">
		/// Ausgabestrom
		/// </param>
		public void
		Export(
			EndianBinaryWriter		binaryWriter )
		{

			// Fields are written in fixed order, each ushort through the writer's byte order. The
			// same record therefore gives different bytes for a big-endian and a little-endian
			// writer.
			binaryWriter
				.Write(
					( byte )( _ident & 0xFF ) );
			binaryWriter
				.Write(
					_fieldNum );
			binaryWriter
				.Write(
					_TimeOut_Blaettern );
			binaryWriter
				.Write(
					_TimeOut_Menue );
			binaryWriter
				.Write(
					_TimeOut_Anzeige );
			binaryWriter
				.Write(
					_TimeOut_Programm );
			binaryWriter
				.Write(
					_TimeOut_Meldung );
			binaryWriter
				.Write(
					_TimeOut_Code );
			binaryWriter
				.Write(
					_TimeOut_Edit );
			binaryWriter
				.Write(
					_TimeOut_Test );
			binaryWriter
				.Write(
					_Time_AkkuStoer );
			binaryWriter
				.Write(
					_Time_NetzStoer );
			binaryWriter
				.Write(
					_Time_Wartung );
			binaryWriter
				.Write(
					_Time_Akkutausch );
			// Unknown bytes are appended as one array only when there are any; an empty list adds
			// nothing.
			if( unknownBytes.Count > 0 )
				binaryWriter
					.Write(
						unknownBytes
							.Select(
								b
									=> ( byte )( b & 0xFF ) ).ToArray() );

		}
		public int
		GetLenght()
		{
			// 28 bytes are one byte ident, thirteen 2-byte values (fieldNum and twelve times) and
			// one byte checksum. Export writes only the first 27 of these; the checksum is written
			// separately.
			return
				28 + unknownBytes.Count;
		}

		/// <summary>
		/// Returns the raw ident byte; Import's info text shows it as a character.
		/// </summary>
		public byte
		GetIdent()
		{
			return
				_ident;
		}

		public ushort
		GetFieldNum()
		{
			return
				_fieldNum;
		}
		public void
		SetFieldNum(
			ushort		fieldNum )
		{
			// Sets the field directly, without the checksum update or change notice that the
			// FieldNum property gives.
			_fieldNum				= fieldNum;
		}
		/// <summary>
		/// Stores a caller-chosen number with no effect on export or checksum.
		/// </summary>
		public void
		SetInternNumberOfInstance(
			int		i )
		{
			iInternNumberOfInstance = i;
		}
		public int
		GetInternNumberOfInstance()
		{
			return
				iInternNumberOfInstance;
		}
		/// <summary>
		/// Returns the live list, not a copy. Changes through it reach the next Export, but the
		/// checksum is not recomputed until UpdateCheckSum runs.
		/// </summary>
		public List<byte>
		GetUnknownBytes()
		{
			return
				unknownBytes;
		}
		/// <summary>
		/// The stored list is a new list, so later changes to elementBytes do not reach this
		/// record. A null argument makes the Collection constructor throw ArgumentNullException,
		/// and the checksum is not updated.
		/// </summary>
		public void
		SetUnknownBytes(
			List<byte>	elementBytes )
		{
			Collection<byte>	col
				= new Collection<byte>( elementBytes );
			unknownBytes			= col.ToList();
		}
		/// <summary>
		/// Computes the checksum over an export in the given byte order and writes that one byte to
		/// binaryWriter; _checkSum is not changed.
		/// </summary>
		public void
		GetCheckSum(
			EndianBinaryWriter		binaryWriter,
			EndianBitConverter		_endian )
		{
			MemoryStream	memoryStream	= new MemoryStream();
			EndianBinaryWriter
							binaryStreamWriter_get
				= new EndianBinaryWriter( _endian, memoryStream );
			Export(
				binaryStreamWriter_get );
			// After Export the stream sits at its end, so it is moved back to offset 4 to read
			// bytes from there.
			binaryStreamWriter_get
				.BaseStream
				.Position			= 4;
			// i_get sums the bytes read, and j_get only counts loop steps: it starts at 8 and
			// grows by 4 while the bytes are read one after another.
			int		i_get			= 0;
			// Worked case: a 27-byte export with no unknown bytes runs for j = 8, 12, 16, 20 and
			// 24, which is five bytes at offsets 4 to 8. With four unknown bytes the stream is 31
			// long and j runs to 28, which is six bytes at offsets 4 to 9.
			int		j_get			= 8;
			while( j_get <
					binaryStreamWriter_get
						.BaseStream
						.Length )
			{
				i_get
					+=
					binaryStreamWriter_get
						.BaseStream
						.ReadByte();
				j_get					+= 4;
			}
			// The sum is negated and only the low 8 bits are kept, so those bytes plus the
			// checksum add up to 0 mod 256. A sum of 300 gives 212.
			binaryWriter
				.Write(
					( byte )( -i_get & 0xFF ) );
		}
		/// <summary>
		/// Every property setter that accepts a changed value calls this before raising its notice.
		/// </summary>
		public void
		UpdateCheckSum()
		{
			MemoryStream	memoryStream	= new MemoryStream();
			EndianBinaryWriter
							binaryStreamWriter_get
				= new EndianBinaryWriter( EndianBitConverter.Little, memoryStream );
			Export(
				binaryStreamWriter_get );
			// Same scheme as GetCheckSum, over the little-endian export that is written, so the
			// stored checksum is the one written.
			binaryStreamWriter_get
				.BaseStream
				.Position			= 4;
			int		i_get			= 0;
			int		j_get			= 8;
			while( j_get <
					binaryStreamWriter_get
						.BaseStream
						.Length )
			{
				i_get
					+=
					binaryStreamWriter_get
						.BaseStream
						.ReadByte();
				j_get					+= 4;
			}
			// The same negation as GetCheckSum, stored instead of written; a sum of 0 stores 0.
			_checkSum				= ( byte )( -i_get & 0xFF );
		}
		/// <summary>
		/// Wert einlesen
		/// </summary>
		/// <param name="br">
		/// Eingangsstrom zum Daten der Struktur einlesen
		/// </param>

		public void
		Import(
			EndianBinaryReader		br,
			ref uint				lenght )
		{
			// A lenght of 0 reads nothing and keeps all fields and unknownBytes unchanged.
			if( lenght	> 0 )
			{
				// The read order must match Export exactly, or every later field takes the wrong
				// bytes.
				_ident	= DataClasses_Help.ReadValue<byte>( br, ref lenght );
				_fieldNum	= DataClasses_Help.ReadValue<ushort>( br, ref lenght );
				_TimeOut_Blaettern	= DataClasses_Help.ReadValue<ushort>( br, ref lenght );
				_TimeOut_Menue	= DataClasses_Help.ReadValue<ushort>( br, ref lenght );
				_TimeOut_Anzeige	= DataClasses_Help.ReadValue<ushort>( br, ref lenght );
				_TimeOut_Programm	= DataClasses_Help.ReadValue<ushort>( br, ref lenght );
				_TimeOut_Meldung	= DataClasses_Help.ReadValue<ushort>( br, ref lenght );
				_TimeOut_Code	= DataClasses_Help.ReadValue<ushort>( br, ref lenght );
				_TimeOut_Edit	= DataClasses_Help.ReadValue<ushort>( br, ref lenght );
				_TimeOut_Test	= DataClasses_Help.ReadValue<ushort>( br, ref lenght );
				_Time_AkkuStoer	= DataClasses_Help.ReadValue<ushort>( br, ref lenght );
				_Time_NetzStoer	= DataClasses_Help.ReadValue<ushort>( br, ref lenght );
				_Time_Wartung	= DataClasses_Help.ReadValue<ushort>( br, ref lenght );
				_Time_Akkutausch	= DataClasses_Help.ReadValue<ushort>( br, ref lenght );
				// Whatever lenght is left after the known fields but the last byte, the checksum,
				// is kept byte by byte in unknownBytes, so Export writes it back unchanged. It is
				// also reported to the info box as a log line.
				if( lenght != 1 )
				{
					// This branch also runs when lenght is already 0 after the known fields: the
					// list is cleared, the loop is skipped, and the info event is still raised.
					unknownBytes.Clear();
					// This loop ends when ReadValue has counted lenght down to 1.
					while( lenght > 1 )
					{
						unknownBytes
							.Add(
								DataClasses_Help.ReadValue<byte>( br, ref lenght ) );
					}
					if( UpdateInfoBoxEvent != null )
					{
						// The message comes from Utils.STR_UnbekanntesDatenende, filled with the
						// ident byte shown as a character and this object's ToString text, in blue
						// with no extra new lines.
						UpdateInfoBoxEvent(
							string
								.Format(
									Utils.STR_UnbekanntesDatenende,
									( char )GetIdent(),
									ToString() ),
							Color.Blue,
							( byte )0,
							CreateEvents.InformationsTyp.DEFAULT );
					}
				}
				else
				{
					// Exactly one byte, the checksum, is left, so unknown bytes kept from an
					// earlier Import are dropped.
					unknownBytes.Clear();
				}
				// The checksum is read straight from the stream and is not counted against lenght.
				// Callers pass the length with the trailing checksum byte, as GetLenght gives it.
				_checkSum	= br.ReadByte();
			}
		}


		#endregion
		#region Validation
		/// <summary>
		/// Checks text against the stored limits of a member without changing any field. For a
		/// TimeOut key, "70000" and "-1" both give false; for ident, "256" gives false.
		/// </summary>
		public bool
		checkMember(
			string				value,
			MemberKey			MemberKey )
		{
			long
			val	= 0L;
			// TryParse accepts only decimal integers, so hex text such as "0x10" or non-numbers
			// give false, even though the setters accept hex.
			if( long.TryParse( value, out val ) )
			{
				// Both bounds are read as strings and converted back to long. The value must pass
				// the Min check before the Max check is reached.
				if( val >= Convert.ToInt64( getMinOfMember( MemberKey ) ) )
                    return ( val <= Convert.ToInt64( getMaxOfMember( MemberKey ) ) ) == true;
			}
			return ( false );
		}
		#endregion


		/// <summary>
		/// Static and reads the shared dictionary. Every defined MemberKey has an entry, so only an
		/// undefined cast value throws KeyNotFoundException.
		/// </summary>
		public static string
		getMinOfMember(
			MemberKey			MemberKey )
		{
			return
				metaDataDictionary[ MemberKey ].Min.ToString();
		}

		public static string
		getMaxOfMember(
			MemberKey			MemberKey )
		{
			return
				metaDataDictionary[ MemberKey ].Max.ToString();
		}

		/// <summary>
		/// An instance method, but it reads the same static dictionary, so the result is the same
		/// for every instance.
		/// </summary>
		public bool
		getVisibleOfMember(
			MemberKey			MemberKey )
		{
			return
				metaDataDictionary[ MemberKey ].Visible;
		}

		public string
		getAdressOfMember(
			MemberKey			MemberKey )
		{
			return
				metaDataDictionary[ MemberKey ].Adress;
		}

		public string
		getDenominationalNumberSystemOfMember(
			MemberKey			MemberKey )
		{
			return
				metaDataDictionary[ MemberKey ].DenominationalNumberSystem;
		}
		private void
		NotifyPropertyChanged(
			string
						propertyName )
		{ // notify
			// The handler is copied to a local, so the null check and the call use the same
			// delegate; nothing is raised when there are no subscribers.
			PropertyChangedEventHandler	handler	= PropertyChanged;
			if( handler != null )
				handler(
						this,
						new PropertyChangedEventArgs(
							propertyName ) );
		}
		#endregion
	}
}
