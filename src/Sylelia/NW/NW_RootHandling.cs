using System;
using System.Linq;
using System.Windows;
using System.IO.Ports;
using SYLELIA.BASIS;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SYLELIA.NW
{
    /// <summary>
    /// Header entry that points at one data field; the Ident byte selects how the field is
    /// addressed and decoded.
    /// </summary>
    [Serializable, ReadOnlyAttribute(true), CategoryAttribute("Header")]
    public class DataFieldClass
    {
        public DataFieldClass()
        {

        }

        /// <summary>
        ///  MSB
        ///  0 der Ansprache eines Datenfeldes im Datenbereich: 'A'; Adresse und Länge sind 32-Bit-Werte
        ///  1 Struktur: 'S'
        ///  2 Textfeld: 'T'; das Feld wird nicht decodiert, sondern Datenfeld wird nur angezeigt
        ///  3 Tupelformatierung: 'F'; Adresse und Länge sind 16-Bit-Werte (Adr in Paragraphen)
        ///  LSB
        /// </summary>
        [CategoryAttribute("Header")]
        public UInt16 Ident { get; set; }

        [CategoryAttribute("Header")]
        public UInt16 FieldNum { get; set; }
        
        /// <summary>
        /// Felder mit fixen Systemwerten sind mit Adresse = 0 zu kennzeichnen.
        /// Diese Werte werden vom MemoryManager auf das Ende der Konfiguration gelegt. 
        /// Bei jedem Initialisieren wird geprueft, ob diese Werte noch im System vorhanden sind - ist dies nicht der Fall, werden sie bereitgestellt.
        /// Der MemoryManager legt diese in das Feld KDF_EEADR und bei FeldIdentifikation S im Chip wieder ab.
        /// Systemwertadressen muessen ein ganzes Vielfaches von Paragraphen (16 Byte) sein und sind mit der niederwertigsten Adresse des Felds anzugeben.
        /// </summary>
        [CategoryAttribute("Header")]
        public UInt32 Len { get; set; }

        [CategoryAttribute("Header")]
        public UInt32 Adr { get; set; }
        
        [CategoryAttribute("Strukturname")]
        public string Name { get; set; }
    }

    [Serializable]
    public class FixHeaderClass
    {
        /// <summary>
        /// Backing store for the KDF string; the setter accepts at most 30 characters, so only the
        /// start of this buffer is ever written.
        /// </summary>
        public Char[] _kdf = new Char[3600];

        public FixHeaderClass() 
        {
            // Subscribe right after creating the list; a list assigned later through the public
            // setter gets no handler.
            this.TKD_CAN_DICT_ENTRYList = new ObservableCollection<TKD_CAN_DICT_ENTRY>();
            this.TKD_CAN_DICT_ENTRYList.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TKD_CAN_DICT_ENTRYListCollectionChanged);

            // One inner collection per default table; the order of the outer list is kept when
            // copied to another header.
            this.DefaultClassList = new ObservableCollection<ObservableCollection<DefaultClass>>();
            this._DataFieldClassList = new ObservableCollection<DataFieldClass>();
        }

        public ObservableCollection<TKD_CAN_DICT_ENTRY> TKD_CAN_DICT_ENTRYList { get; set; }

        public ObservableCollection<ObservableCollection<DefaultClass>> DefaultClassList { get; set; }

        /// <summary>
        /// Replaced only through DataFieldClassList, which requires the same count, so the number
        /// of field references stays fixed after construction.
        /// </summary>
        private ObservableCollection<DataFieldClass> _DataFieldClassList { get; set; }

        private void TKD_CAN_DICT_ENTRYListCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.HandleEntryListChanged(sender, e);
        }

        /// <summary>
        /// Runs only on Add; Remove, Replace and Reset leave FieldNum values unchanged.
        /// </summary>
        private void HandleEntryListChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if(e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                // Every item must be a Collective, otherwise the cast throws inside the
                // collection's change notification.
                var _tkdList = ((System.Collections.IList)sender).Cast<Collective>().ToList();
                var _condition = _tkdList.Where(c => Convert.ToInt32(c.GetFieldNum()) > 22).ToList();

                var _tkdListCheck = ((System.Collections.IList)sender).Cast<Collective>().ToList();
                var _conditionCheck = _tkdListCheck.Where(c => Convert.ToInt32(c.GetFieldNum()) == 21).ToList();

                // Renumbering happens only when more than 2144 entries have FieldNum above 22;
                // each entry with FieldNum 21 then takes the FieldNum of the first such entry in
                // list order.
                if (_condition.Count > 2144)
                {
                    var _offset = Convert.ToInt32(_condition.First().GetFieldNum());
                    foreach (var tkd in _conditionCheck)
                    {
                        // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535.
                        tkd.SetFieldNum(Convert.ToUInt16(_offset));
                    }
                }
            }
        }

        /// <summary>
        /// Changes only every 1280th entry from index 5760; the FieldNum becomes index plus 2304,
        /// so index 5760 gets 8064 and index 7040 gets 9344.
        /// </summary>
        public void UpdateAllFieldNums()
        {
            for (int i = 5760; i < this.TKD_CAN_DICT_ENTRYList.Count; i += 1280)
            {
                TKD_CAN_DICT_ENTRY entry = this.TKD_CAN_DICT_ENTRYList[i];
                int fieldNum = i + 2304;
                // The cast to UInt16 wraps without an exception once index plus 2304 exceeds
                // 65535.
                entry.SetFieldNum((UInt16)fieldNum);
            }
        }

        [CategoryAttribute("Header"), ReadOnly(true)]
        public Int16 HeaderLenght { get; set; }
        [CategoryAttribute("Header"), ReadOnly(false)]

        /// <summary>
        /// fest reserviert fuer Subsidaerkennung
        /// </summary>
        /// 
        public string KDF 
        {
            // NUL characters are skipped at any position, not only at the end, so the getter
            // returns the stored characters packed together.
            get 
            {
                string kdfString = "";
                foreach (Char _kdfValue in this._kdf)
                {
                    if (_kdfValue != '\0')
                    {
                        kdfString = kdfString + _kdfValue;
                    }
                }
                return kdfString;
            }
            set 
            {
                // A null value throws NullReferenceException here before the length check; exactly
                // 30 characters is still accepted.
                if (value.Length > 30)
                {
                    throw new ArgumentOutOfRangeException("Wert zu lang!");
                }

                // Clears the whole buffer first so no characters from a longer previous value
                // remain.
                Array.Clear(this._kdf, 0, this._kdf.Length);
                for (int i = 0; i < value.Length; i++)
                {
                    string _kdfValue = value.Substring(i, 1);
                    char _conv = Convert.ToChar(_kdfValue);
                    _kdf[i] = _conv;
                }
            }
        }

        /// <summary>
        /// Kennzeichnung der Hardware
        /// </summary>
        [ReadOnly(true), CategoryAttribute("Header")]
        public byte VersionX { get; set; }

        /// <summary>
        /// Kennzeichnung der Baureihe
        /// </summary>
        [CategoryAttribute("Header"), ReadOnly(true)]
        public byte VersionY { get; set; }
        
        /// <summary>
        /// Kennzeichnung des Softwarestandes
        /// </summary>
        [CategoryAttribute("Header"), ReadOnly(true)]
        public byte VersionZ { get; set; }
        
        /// <summary>
        /// Releaseindex wird intern vom MemoryManager benutzt
        /// </summary>
        [CategoryAttribute("Header"), ReadOnly(true)]
        public byte VersionR { get; set; }
        
        /// <summary>
        /// Anzahl der Datenfelder in der Datenablage
        /// </summary>
        [CategoryAttribute("Header"), ReadOnly(true)]
        public byte FieldNum { get; set; }
        
        /// <summary>
        /// Reserv
        /// </summary>
        [CategoryAttribute("Header"), ReadOnly(false)]
        public byte Reserve_1 { get; set; }
        
        /// <summary>
        /// Reserv
        /// </summary>
        [CategoryAttribute("Header"), ReadOnly(false)]
        public byte Reserve_2 { get; set; }
        
        [CategoryAttribute("Header"), ReadOnly(false), DisplayName(@"Datenfelder (Verweise)")]
        public ObservableCollection<DataFieldClass> DataFieldClassList
        {
            get { return this._DataFieldClassList; }
            set 
            {
                // A null assignment is ignored and the current list is kept.
                if (value != null) 
                {
                    // The new list must have the same number of references as the current one;
                    // with the fresh empty list only another empty list passes.
                    if(value.Count() != _DataFieldClassList.Count() )
                    {
                        throw new ArgumentOutOfRangeException(string.Format("Verweis über {0} Datenfelder erwartet!", this._DataFieldClassList.Count()));
                    }
                    this._DataFieldClassList = value; 
                }
            }
        }

        /// <summary>
        /// Reserv
        /// </summary>
        [CategoryAttribute("Header"), ReadOnly(false)]
        public byte Reserve_3 { get; set; }
        
        /// <summary>
        /// Reserv
        /// </summary>
        [CategoryAttribute("Header"), ReadOnly(false)]
        public byte Reserve_4 { get; set; }
        
        /// <summary>
        /// Reserv
        /// </summary>
        [CategoryAttribute("Header"), ReadOnly(false)]
        public byte Reserve_5 { get; set; }
        
        /// <summary>
        /// CheckSumme ueber Bytes 0 bis 15e
        /// </summary>
        [CategoryAttribute("Header"), ReadOnly(true)]
        public byte HeaderCheckSum { get; set; }

        /// <summary>
        /// Adds this set's data fields that the target lacks (a field with the same name and size
        /// counts as present), with their records, so a write of the target keeps them.
        /// </summary>
        public void MergeConstantsInto(FixHeaderClass target)
        {
            foreach (DataFieldClass field in DataFieldClassList.Where(f => !target.DataFieldClassList.Any(t => t.Name == f.Name && t.Len == f.Len)).ToList())
            {
                target.DataFieldClassList.Add(field);
                foreach (TKD_CAN_DICT_ENTRY entry in TKD_CAN_DICT_ENTRYList.Where(e => e.GetIdent() == field.Ident))
                {
                    target.TKD_CAN_DICT_ENTRYList.Add(entry);
                }
                foreach (ObservableCollection<DefaultClass> table in DefaultClassList.Where(t => t.Any(d => d.Ident == field.Ident)))
                {
                    target.DefaultClassList.Add(table);
                }
            }
        }
    }

    public class NameOfAllStructuresClass
    {
        public List<KeyValuePair<Char, string>> structuresList;
        /// <summary>
        /// Lazy singleton without locking, unlike Root; concurrent first calls can create more than
        /// one instance.
        /// </summary>
        private static NameOfAllStructuresClass instance = null;


        private NameOfAllStructuresClass()
        {
            structuresList = new List<KeyValuePair<char, string>>();
            // The key is a character code, not a printable letter: 2 maps to KNOTY and 6 maps to
            // STX_DATALAYER_ETH.
            structuresList.Add(new KeyValuePair<char, string>((char)2, "KNOTY"));
            structuresList.Add(new KeyValuePair<char, string>((char)6, "STX_DATALAYER_ETH"));
        }

        public static NameOfAllStructuresClass getInstance()
        {
            if (instance == null)
                instance = new NameOfAllStructuresClass();

            return instance;
        }
    }
}
