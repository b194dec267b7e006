/*
 * Keeps a set of header values, thirteen typed record lists, a nested DefaultClassList and a list
 * of data fields, and can move data fields with their records from one instance into another. The
 * constructor creates each record list and gives it a CollectionChanged handler. On every Add,
 * that handler may give a field number to the records whose number is still zero.
 * UpdateAllFieldNums walks each list in a fixed stride and writes a field number at the start of
 * each stride. KDF maps a string onto the fixed-length _kdf array. MergeConstantsInto adds the
 * target's missing data fields through MergeRecords, and the target's own Add handlers run as each
 * record arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SYLELIA.BASIS
{
    /// <summary>
    /// Marked Serializable, so the record lists, the _kdf array and the data field list are stored
    /// with the instance's other fields.
    /// </summary>
    [Serializable]
    public class FixHeaderClass
    {
        /// <summary>
        /// Builds every collection, so no list property is null after construction. Each Add
        /// handler is attached to the collection created here. If a new collection is later
        /// assigned to one of the public list properties, that new collection has no handler.
        /// </summary>
        public FixHeaderClass()
        {
            TKDAllgemeinList = new ObservableCollection<TKDAllgemein>();
            // Runs for every change to TKDAllgemeinList but does work only on Add. Each call
            // rescans the whole list, not just the new items.
            TKDAllgemeinList.CollectionChanged += (s, o) =>
            {
                if (o.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    // Cast<Collective> needs every element to convert to Collective. An element
                    // that does not convert throws InvalidCastException when ToList runs.
                    List<Collective> _cList0 = TKDAllgemeinList.Cast<Collective>().ToList();
                    // Collects the records whose field number is above one. Records with field
                    // number exactly one fall into neither group below, so they are never
                    // renumbered here.
                    var _GroupList0 = _cList0.Where(c => c.GetFieldNum() > 1).ToList();


                    List<Collective> _cList = TKDAllgemeinList.Cast<Collective>().ToList();
                    // Collects the records that still have field number zero. These are the only
                    // records the handler changes.
                    var _GroupList = _cList.Where(c => c.GetFieldNum() == 0).ToList();
                    // Renumbering happens only when more records than
                    // (int)eHeaderBlockLenght.CUST_HEADER_BU already have a field number above
                    // one. At or below that count, an Add changes nothing.
                    if (_GroupList0.Count() > (int)eHeaderBlockLenght.CUST_HEADER_BU)
                    {
                        // The base is the field number of the first qualifying record in list
                        // order, not the largest one. For example, if the first record above one
                        // has number 5, every zero record becomes 6, whatever numbers follow it.
                        int _Page = _GroupList0.First().GetFieldNum();
                        foreach (var item in _GroupList)
                        {
                            // All zero records get the same number, first number plus one,
                            // narrowed to ushort.
                            item.SetFieldNum((ushort)(_Page + 1));
                        }


                    }
                }
            };
            TKDTextList = new ObservableCollection<TKDText>();
            // Same rule as the TKDAllgemeinList handler, applied to TKDTextList.
            TKDTextList.CollectionChanged += (s, o) =>
            {
                if (o.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    List<Collective> _cList0 = TKDTextList.Cast<Collective>().ToList();
                    var _GroupList0 = _cList0.Where(c => c.GetFieldNum() > 1).ToList();


                    List<Collective> _cList = TKDTextList.Cast<Collective>().ToList();
                    var _GroupList = _cList.Where(c => c.GetFieldNum() == 0).ToList();
                    if (_GroupList0.Count() > (int)eHeaderBlockLenght.CUST_HEADER_BU)
                    {
                        int _Page = _GroupList0.First().GetFieldNum();
                        foreach (var item in _GroupList)
                        {
                            item.SetFieldNum((ushort)(_Page + 1));
                        }


                    }
                }
            };
            TKDCharList = new ObservableCollection<TKDChar>();
            // Same rule, applied to TKDCharList. Every list below up to TKDTimeoutsList repeats it
            // for its own collection.
            TKDCharList.CollectionChanged += (s, o) =>
            {
                if (o.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    List<Collective> _cList0 = TKDCharList.Cast<Collective>().ToList();
                    var _GroupList0 = _cList0.Where(c => c.GetFieldNum() > 1).ToList();


                    List<Collective> _cList = TKDCharList.Cast<Collective>().ToList();
                    var _GroupList = _cList.Where(c => c.GetFieldNum() == 0).ToList();
                    if (_GroupList0.Count() > (int)eHeaderBlockLenght.CUST_HEADER_BU)
                    {
                        int _Page = _GroupList0.First().GetFieldNum();
                        foreach (var item in _GroupList)
                        {
                            item.SetFieldNum((ushort)(_Page + 1));
                        }


                    }
                }
            };
            TKDSysTextList = new ObservableCollection<TKDSysText>();
            TKDSysTextList.CollectionChanged += (s, o) =>
            {
                if (o.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    List<Collective> _cList0 = TKDSysTextList.Cast<Collective>().ToList();
                    var _GroupList0 = _cList0.Where(c => c.GetFieldNum() > 1).ToList();


                    List<Collective> _cList = TKDSysTextList.Cast<Collective>().ToList();
                    var _GroupList = _cList.Where(c => c.GetFieldNum() == 0).ToList();
                    if (_GroupList0.Count() > (int)eHeaderBlockLenght.CUST_HEADER_BU)
                    {
                        int _Page = _GroupList0.First().GetFieldNum();
                        foreach (var item in _GroupList)
                        {
                            item.SetFieldNum((ushort)(_Page + 1));
                        }


                    }
                }
            };
            TKDLuftSensTableList = new ObservableCollection<TKDLuftSensTable>();
            TKDLuftSensTableList.CollectionChanged += (s, o) =>
            {
                if (o.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    List<Collective> _cList0 = TKDLuftSensTableList.Cast<Collective>().ToList();
                    var _GroupList0 = _cList0.Where(c => c.GetFieldNum() > 1).ToList();


                    List<Collective> _cList = TKDLuftSensTableList.Cast<Collective>().ToList();
                    var _GroupList = _cList.Where(c => c.GetFieldNum() == 0).ToList();
                    if (_GroupList0.Count() > (int)eHeaderBlockLenght.CUST_HEADER_BU)
                    {
                        int _Page = _GroupList0.First().GetFieldNum();
                        foreach (var item in _GroupList)
                        {
                            item.SetFieldNum((ushort)(_Page + 1));
                        }


                    }
                }
            };
            TKDCalibrationList = new ObservableCollection<TKDCalibration>();
            TKDCalibrationList.CollectionChanged += (s, o) =>
            {
                if (o.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    List<Collective> _cList0 = TKDCalibrationList.Cast<Collective>().ToList();
                    var _GroupList0 = _cList0.Where(c => c.GetFieldNum() > 1).ToList();


                    List<Collective> _cList = TKDCalibrationList.Cast<Collective>().ToList();
                    var _GroupList = _cList.Where(c => c.GetFieldNum() == 0).ToList();
                    if (_GroupList0.Count() > (int)eHeaderBlockLenght.CUST_HEADER_BU)
                    {
                        int _Page = _GroupList0.First().GetFieldNum();
                        foreach (var item in _GroupList)
                        {
                            item.SetFieldNum((ushort)(_Page + 1));
                        }


                    }
                }
            };
            TKDDescriptionList = new ObservableCollection<TKDDescription>();
            TKDDescriptionList.CollectionChanged += (s, o) =>
            {
                if (o.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    List<Collective> _cList0 = TKDDescriptionList.Cast<Collective>().ToList();
                    var _GroupList0 = _cList0.Where(c => c.GetFieldNum() > 1).ToList();


                    List<Collective> _cList = TKDDescriptionList.Cast<Collective>().ToList();
                    var _GroupList = _cList.Where(c => c.GetFieldNum() == 0).ToList();
                    if (_GroupList0.Count() > (int)eHeaderBlockLenght.CUST_HEADER_BU)
                    {
                        int _Page = _GroupList0.First().GetFieldNum();
                        foreach (var item in _GroupList)
                        {
                            item.SetFieldNum((ushort)(_Page + 1));
                        }


                    }
                }
            };
            TKDADChannel1List = new ObservableCollection<TKDADChannel1>();
            TKDADChannel1List.CollectionChanged += (s, o) =>
            {
                if (o.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    List<Collective> _cList0 = TKDADChannel1List.Cast<Collective>().ToList();
                    var _GroupList0 = _cList0.Where(c => c.GetFieldNum() > 1).ToList();


                    List<Collective> _cList = TKDADChannel1List.Cast<Collective>().ToList();
                    var _GroupList = _cList.Where(c => c.GetFieldNum() == 0).ToList();
                    if (_GroupList0.Count() > (int)eHeaderBlockLenght.CUST_HEADER_BU)
                    {
                        int _Page = _GroupList0.First().GetFieldNum();
                        foreach (var item in _GroupList)
                        {
                            item.SetFieldNum((ushort)(_Page + 1));
                        }


                    }
                }
            };
            TKDADChannel2List = new ObservableCollection<TKDADChannel2>();
            TKDADChannel2List.CollectionChanged += (s, o) =>
            {
                if (o.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    List<Collective> _cList0 = TKDADChannel2List.Cast<Collective>().ToList();
                    var _GroupList0 = _cList0.Where(c => c.GetFieldNum() > 1).ToList();


                    List<Collective> _cList = TKDADChannel2List.Cast<Collective>().ToList();
                    var _GroupList = _cList.Where(c => c.GetFieldNum() == 0).ToList();
                    if (_GroupList0.Count() > (int)eHeaderBlockLenght.CUST_HEADER_BU)
                    {
                        int _Page = _GroupList0.First().GetFieldNum();
                        foreach (var item in _GroupList)
                        {
                            item.SetFieldNum((ushort)(_Page + 1));
                        }


                    }
                }
            };
            TKDADChannel3List = new ObservableCollection<TKDADChannel3>();
            TKDADChannel3List.CollectionChanged += (s, o) =>
            {
                if (o.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    List<Collective> _cList0 = TKDADChannel3List.Cast<Collective>().ToList();
                    var _GroupList0 = _cList0.Where(c => c.GetFieldNum() > 1).ToList();


                    List<Collective> _cList = TKDADChannel3List.Cast<Collective>().ToList();
                    var _GroupList = _cList.Where(c => c.GetFieldNum() == 0).ToList();
                    if (_GroupList0.Count() > (int)eHeaderBlockLenght.CUST_HEADER_BU)
                    {
                        int _Page = _GroupList0.First().GetFieldNum();
                        foreach (var item in _GroupList)
                        {
                            item.SetFieldNum((ushort)(_Page + 1));
                        }


                    }
                }
            };
            TKDADChannel4List = new ObservableCollection<TKDADChannel4>();
            TKDADChannel4List.CollectionChanged += (s, o) =>
            {
                if (o.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    List<Collective> _cList0 = TKDADChannel4List.Cast<Collective>().ToList();
                    var _GroupList0 = _cList0.Where(c => c.GetFieldNum() > 1).ToList();


                    List<Collective> _cList = TKDADChannel4List.Cast<Collective>().ToList();
                    var _GroupList = _cList.Where(c => c.GetFieldNum() == 0).ToList();
                    if (_GroupList0.Count() > (int)eHeaderBlockLenght.CUST_HEADER_BU)
                    {
                        int _Page = _GroupList0.First().GetFieldNum();
                        foreach (var item in _GroupList)
                        {
                            item.SetFieldNum((ushort)(_Page + 1));
                        }


                    }
                }
            };
            TKDPasswordList = new ObservableCollection<TKDPassword>();
            TKDPasswordList.CollectionChanged += (s, o) =>
            {
                if (o.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    List<Collective> _cList0 = TKDPasswordList.Cast<Collective>().ToList();
                    var _GroupList0 = _cList0.Where(c => c.GetFieldNum() > 1).ToList();


                    List<Collective> _cList = TKDPasswordList.Cast<Collective>().ToList();
                    var _GroupList = _cList.Where(c => c.GetFieldNum() == 0).ToList();
                    if (_GroupList0.Count() > (int)eHeaderBlockLenght.CUST_HEADER_BU)
                    {
                        int _Page = _GroupList0.First().GetFieldNum();
                        foreach (var item in _GroupList)
                        {
                            item.SetFieldNum((ushort)(_Page + 1));
                        }


                    }
                }
            };
            TKDTimeoutsList = new ObservableCollection<TKDTimeouts>();
            TKDTimeoutsList.CollectionChanged += (s, o) =>
            {
                if (o.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    List<Collective> _cList0 = TKDTimeoutsList.Cast<Collective>().ToList();
                    var _GroupList0 = _cList0.Where(c => c.GetFieldNum() > 1).ToList();


                    List<Collective> _cList = TKDTimeoutsList.Cast<Collective>().ToList();
                    var _GroupList = _cList.Where(c => c.GetFieldNum() == 0).ToList();
                    if (_GroupList0.Count() > (int)eHeaderBlockLenght.CUST_HEADER_BU)
                    {
                        int _Page = _GroupList0.First().GetFieldNum();
                        foreach (var item in _GroupList)
                        {
                            item.SetFieldNum((ushort)(_Page + 1));
                        }


                    }
                }
            };


            // Starts empty and has no Add handler. MergeConstantsInto adds whole inner collections
            // to it.
            DefaultClassList = new ObservableCollection<ObservableCollection<DefaultClass>>();
            // Writes the backing store directly, because the DataFieldClassList setter compares
            // counts against this store and ignores null.
            _DataFieldClassList = new ObservableCollection<DataFieldClass>();
        }

        /// <summary>
        /// Sets a field number on the first element of each stride in every list. It leaves the
        /// other elements in the stride untouched. The number is the element's index plus one, so
        /// it is one-based and counts elements, not strides.
        /// </summary>
        public void UpdateAllFieldNums()
        {
            // With a stride of 4 and 10 elements, indices 0, 4 and 8 receive field numbers 1, 5
            // and 9.
            for (int i = 0; i < TKDAllgemeinList.Count; i += 4)
            {
                TKDAllgemein _ElementData = TKDAllgemeinList[i];
                int _FieldNum = i + 1;
                // The cast to byte keeps only the low eight bits, so the number is exact only
                // while i + 1 is below 256.
                _ElementData.SetFieldNum((byte)_FieldNum);
            }

            // TKDTextList uses a stride of 8. With 16 elements, indices 0 and 8 get 1 and 9.
            for (int i = 0; i < TKDTextList.Count; i += 8)
            {
                TKDText _ElementData = TKDTextList[i];
                int _FieldNum = i + 1;
                _ElementData.SetFieldNum((byte)_FieldNum);
            }

            // Stride of 3: with 6 elements, indices 0 and 3 get 1 and 4.
            for (int i = 0; i < TKDCharList.Count; i += 3)
            {
                TKDChar _ElementData = TKDCharList[i];
                int _FieldNum = i + 1;
                _ElementData.SetFieldNum((byte)_FieldNum);
            }

            for (int i = 0; i < TKDSysTextList.Count; i += 4)
            {
                TKDSysText _ElementData = TKDSysTextList[i];
                int _FieldNum = i + 1;
                _ElementData.SetFieldNum((byte)_FieldNum);
            }

            for (int i = 0; i < TKDLuftSensTableList.Count; i += 4)
            {
                TKDLuftSensTable _ElementData = TKDLuftSensTableList[i];
                int _FieldNum = i + 1;
                _ElementData.SetFieldNum((byte)_FieldNum);
            }
            
            for (int i = 0; i < TKDCalibrationList.Count; i += 3)
            {
                TKDCalibration _ElementData = TKDCalibrationList[i];
                int _FieldNum = i + 1;
                _ElementData.SetFieldNum((byte)_FieldNum);
            }

            for (int i = 0; i < TKDDescriptionList.Count; i += 3)
            {
                TKDDescription _ElementData = TKDDescriptionList[i];
                int _FieldNum = i + 1;
                _ElementData.SetFieldNum((byte)_FieldNum);
            }

            // The four TKDADChannel lists use a stride of 20. With 40 elements, indices 0 and 20
            // get 1 and 21.
            for (int i = 0; i < TKDADChannel1List.Count; i += 20)
            {
                TKDADChannel1 _ElementData = TKDADChannel1List[i];
                int _FieldNum = i + 1;
                _ElementData.SetFieldNum((byte)_FieldNum);
            }

            for (int i = 0; i < TKDADChannel2List.Count; i += 20)
            {
                TKDADChannel2 _ElementData = TKDADChannel2List[i];
                int _FieldNum = i + 1;
                _ElementData.SetFieldNum((byte)_FieldNum);
            }

            for (int i = 0; i < TKDADChannel3List.Count; i += 20)
            {
                TKDADChannel3 _ElementData = TKDADChannel3List[i];
                int _FieldNum = i + 1;
                _ElementData.SetFieldNum((byte)_FieldNum);
            }

            for (int i = 0; i < TKDADChannel4List.Count; i += 20)
            {
                TKDADChannel4 _ElementData = TKDADChannel4List[i];
                int _FieldNum = i + 1;
                _ElementData.SetFieldNum((byte)_FieldNum);
            }

            // TKDPasswordList uses a stride of 5. With 10 elements, indices 0 and 5 get 1 and 6.
            for (int i = 0; i < TKDPasswordList.Count; i += 5)
            {
                TKDPassword _ElementData = TKDPasswordList[i];
                int _FieldNum = i + 1;
                _ElementData.SetFieldNum((byte)_FieldNum);
            }

            // TKDTimeoutsList uses a stride of 4, like TKDAllgemeinList, TKDSysTextList and
            // TKDLuftSensTableList.
            for (int i = 0; i < TKDTimeoutsList.Count; i += 4)
            {
                TKDTimeouts _ElementData = TKDTimeoutsList[i];
                int _FieldNum = i + 1;
                _ElementData.SetFieldNum((byte)_FieldNum);
            }
        }

        #region "Properties"
        /// <summary>
        /// Marked ReadOnly for property grids. The public setter can still change it from code.
        /// </summary>
        [ReadOnly(true)]
        [Category("Header")]
        public Int16 HeaderLenght { get; set; }

        /// <summary>
        /// Shows the fixed char array _kdf as a string.
        /// </summary>
        [ReadOnly(false)]
        [Category("Header")]
        public string KDF
        {
            get
            {
                // Every char with value 0 is skipped, not only trailing ones. For example, the
                // chars 'A', 0, 'B' read back as "AB".
                string _KDF = "";
                foreach (Char _ch in _kdf)
                {
                    if (_ch != 0)
                    {
                        _KDF += (char)_ch;
                    }
                }
                return _KDF;
            }
            set
            {

                // Longer strings throw. A null value fails at value.Length with a
                // NullReferenceException before anything is written.
                if (value.Length > (int)eStandardStringFieldLenght.KDF_LEN)
                {
                    throw new Exception(Constants.NO_VALID_DATA);
                }
                // Clears the whole array first, so a shorter new value leaves no chars from the
                // previous one. Assigning "AB" after "ABCD" leaves 'A', 'B' and then zeros.
                Array.Clear(_kdf, 0, (int)eStandardStringFieldLenght.KDF_LEN);
                for (int i = 0; i < value.Length; i++)
                {
                    // Substring(i, 1)[0] is the same char as value[i], so each char is copied one
                    // to one.
                    string _s = value.Substring(i, 1);
                    char _c = (char)_s[0];
                    _kdf[i] = _c;
                }
            }
        }

        /// <summary>
        /// Public, so code can write it directly and skip the length check in the KDF setter. Its
        /// length is fixed at eStandardStringFieldLenght.KDF_LEN.
        /// </summary>
        public char[] _kdf = new char[(int)eStandardStringFieldLenght.KDF_LEN];

        [ReadOnly(false)]
        [Category("Header")]
        public Byte VersionX { get; set; }
        [ReadOnly(false)]
        [Category("Header")]
        public Byte VersionY { get; set; }

        /// <summary>
        /// Read-only in the grid. Nothing in this class sets it.
        /// </summary>
        [ReadOnly(true)]
        [Category("Header")]
        public Byte FieldNum { get; set; }

        [ReadOnly(false)]
        [Category("Header")]
        public Byte Reserve_1 { get; set; }


        /// <summary>
        /// Exposes the data field list. MergeConstantsInto grows the target's list through this
        /// getter.
        /// </summary>
        [DisplayName("Datenfelder (Verweise)")]
        [ReadOnly(false)]
        [Category("Header")]
        public ObservableCollection<DataFieldClass> DataFieldClassList
        {
            get { return _DataFieldClassList; }
            set
            {
                // A null assignment is silently ignored and the current list is kept.
                if (value != null)
                {
                    // A replacement must have exactly as many items as the current list. The
                    // exception message carries the expected count. After MergeConstantsInto has
                    // added fields, the expected count is the larger one.
                    if (value.Count != _DataFieldClassList.Count)
                    {
                        throw new Exception(String.Format(Constants.ERR_EXPECTED_COUNT, _DataFieldClassList.Count()));
                    }
                    // Replaces the reference. Code still holding the previous collection keeps
                    // editing that old collection.
                    _DataFieldClassList = value;
                }

            }
        }
        /// <summary>
        /// Backing store for DataFieldClassList. It is filled in the constructor so the count check
        /// never meets null.
        /// </summary>
        private ObservableCollection<DataFieldClass> _DataFieldClassList { get; set; }


        [ReadOnly(true)]
        [Category("Header")]
        public Byte HeaderCheckSum { get; set; }

        /// <summary>
        /// Each list's Add handler is attached in the constructor. MergeConstantsInto appends to
        /// these lists on the target instance.
        /// </summary>
        public ObservableCollection<TKDAllgemein> TKDAllgemeinList { get; set; }
        public ObservableCollection<TKDText> TKDTextList { get; set; }
        public ObservableCollection<TKDChar> TKDCharList { get; set; }
        public ObservableCollection<TKDSysText> TKDSysTextList { get; set; }
        public ObservableCollection<TKDLuftSensTable> TKDLuftSensTableList { get; set; }
        public ObservableCollection<TKDCalibration> TKDCalibrationList { get; set; }
        public ObservableCollection<TKDDescription> TKDDescriptionList { get; set; }
        public ObservableCollection<TKDADChannel1> TKDADChannel1List { get; set; }
        public ObservableCollection<TKDADChannel2> TKDADChannel2List { get; set; }
        public ObservableCollection<TKDADChannel3> TKDADChannel3List { get; set; }
        public ObservableCollection<TKDADChannel4> TKDADChannel4List { get; set; }
        public ObservableCollection<TKDPassword> TKDPasswordList { get; set; }
        public ObservableCollection<TKDTimeouts> TKDTimeoutsList { get; set; }

        /// <summary>
        /// Each item is an inner collection of DefaultClass. MergeConstantsInto treats each inner
        /// collection as a unit and moves it whole.
        /// </summary>
        public ObservableCollection<ObservableCollection<DefaultClass>> DefaultClassList { get; set; }
        #endregion        

        /// <summary>
        /// Adds this set's data fields that the target lacks (a field with the same name and size
        /// counts as present), with their records, so a write of the target keeps them.
        /// </summary>
        public void MergeConstantsInto(FixHeaderClass target)
        {
            // A source field counts as present when the target has a field with equal Name and
            // Len. ToList takes the missing set before any Add. So if the source holds two fields
            // with equal Name and Len and the target has neither, both are added. If target is
            // this instance, every field matches itself and nothing is added.
            foreach (DataFieldClass field in DataFieldClassList.Where(f => !target.DataFieldClassList.Any(t => t.Name == f.Name && t.Len == f.Len)).ToList())
            {
                // The Ident is narrowed to byte so it can be compared with the GetIdent results of
                // the records.
                byte ident = (byte)field.Ident;
                // Target's DataFieldClassList grows here. Any later assignment to that property
                // must supply the new count.
                target.DataFieldClassList.Add(field);
                // Each Add on a target list raises that list's CollectionChanged. The target's
                // handler may then renumber the zero field numbers among the target's records.
                MergeRecords(TKDAllgemeinList, target.TKDAllgemeinList, r => r.GetIdent() == ident);
                MergeRecords(TKDTextList, target.TKDTextList, r => r.GetIdent() == ident);
                MergeRecords(TKDCharList, target.TKDCharList, r => r.GetIdent() == ident);
                MergeRecords(TKDSysTextList, target.TKDSysTextList, r => r.GetIdent() == ident);
                MergeRecords(TKDLuftSensTableList, target.TKDLuftSensTableList, r => r.GetIdent() == ident);
                MergeRecords(TKDCalibrationList, target.TKDCalibrationList, r => r.GetIdent() == ident);
                MergeRecords(TKDDescriptionList, target.TKDDescriptionList, r => r.GetIdent() == ident);
                MergeRecords(TKDADChannel1List, target.TKDADChannel1List, r => r.GetIdent() == ident);
                MergeRecords(TKDADChannel2List, target.TKDADChannel2List, r => r.GetIdent() == ident);
                MergeRecords(TKDADChannel3List, target.TKDADChannel3List, r => r.GetIdent() == ident);
                MergeRecords(TKDADChannel4List, target.TKDADChannel4List, r => r.GetIdent() == ident);
                MergeRecords(TKDPasswordList, target.TKDPasswordList, r => r.GetIdent() == ident);
                MergeRecords(TKDTimeoutsList, target.TKDTimeoutsList, r => r.GetIdent() == ident);
                // An inner DefaultClass collection moves whole if any of its items has the field's
                // Ident. Items in it with other Idents come along too.
                MergeRecords(DefaultClassList, target.DefaultClassList, t => t.Any(d => d.Ident == ident));
            }
        }

        /// <summary>
        /// Appends the records of from that match ofField to the end of to, in source order. The
        /// two collections must be different, because from is read lazily while to is being added
        /// to.
        /// </summary>
        private static void MergeRecords<T>(IEnumerable<T> from, ICollection<T> to, Func<T, bool> ofField)
        {
            // Nothing is filtered out as a duplicate. A record that already exists in to is added
            // again.
            foreach (T record in from.Where(ofField))
            {
                to.Add(record);
            }
        }
    }
}
