/*
 * Stores the raw fields of one Ereignis record and turns them into display text and XML
 * attributes. Raw values sit in private byte, ushort and uint properties. Public wrappers expose
 * them to XmlSerializer, and computed properties map them onto the EREIGNIS_FLAG, EREIGNIS_STATUS,
 * CODE, OBJTYP and GRNR enums. When a raw number has no usable member, these computed properties
 * fall back to the enum member with the lowest value. UcCode builds one sentence from code, Typ,
 * Gruppe, gruppe and melder. Status and UcCode read MainWindow's static enum displayers, so those
 * must be set up before either getter runs.
 */
using SYLELIA.NW;
using OneU3Prog;
using System;
using System.Collections;
using System.Linq;

namespace IntelHexComm.Structures
{
    /// <summary>
    /// Sequential layout with Pack = 1 keeps the auto-property backing fields in declaration order
    /// without padding when the object is marshalled, so reordering or retyping the private
    /// properties changes that binary layout.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public class Ereignis
    {
        [System.Xml.Serialization.XmlAttribute("Index")]
        public uint Index { get; set; }

        /// <summary>
        /// Raw flag byte; the public Flag property is the only code here that reads or writes it.
        /// </summary>
        private byte flag { get; set; }

        [System.Xml.Serialization.XmlAttribute("Flag")]
        public EREIGNIS_FLAG Flag
        {
            get
            {
                EREIGNIS_FLAG res;
                var x = flag;
                // Enum.TryParse accepts any numeric string, so a byte such as 6 comes back as that
                // value even when no single member equals it; the fallback below runs only if
                // parsing fails.
                if (Enum.TryParse(x.ToString(), out res))
                {
                    return res;
                }
                var values = Enum.GetValues(typeof(EREIGNIS_FLAG)).Cast<EREIGNIS_FLAG>();
                // Enum values compare by their numeric value, so sorting and taking the first
                // gives the member with the smallest value, or default (zero) if the enum had no
                // members.
                return values.OrderBy(c => c).FirstOrDefault();
            }
            set
            {
                // The enum is cast down to a byte, so in an unchecked context only its low eight
                // bits are stored.
                flag = (byte)value;
            }
        }

        public string FlagString
        {
            get
            {
                // The choice rests only on whether FunctionLibrary.IsSet reports EREIGNIS_FLAG_DOT
                // on Flag; both results end with a space.
                if (FunctionLibrary.IsSet(Flag, EREIGNIS_FLAG.EREIGNIS_FLAG_DOT))
                {
                    return "Verhaltensschritt ";
                }
                else
                {
                    return "Ereignis ";
                }
            }
        }

        /// <summary>
        /// Raw status byte; Status exposes it only as text and has no setter.
        /// </summary>
        private byte status { get; set; }
        public string Status
        {
            get
            {
                EREIGNIS_STATUS res;
                var x = status;
                // TryParse alone would accept any number, so the IsDefined check is what limits
                // the display-table lookup to values that name a real member.
                if (EREIGNIS_STATUS.TryParse(x.ToString(), out res))
                {
                    if (Enum.IsDefined(typeof(EREIGNIS_STATUS), status))
                    {
                        // The table is walked linearly, comparing each key's string form with the
                        // member name; the first match supplies the returned text.
                        foreach (DictionaryEntry e in MainWindow.enumDisplayer_EREIGNIS_STATUS.displayValues)
                        {
                            if (e.Key.ToString() == res.ToString())
                            {
                                return (string)e.Value;
                            }
                        }
                    }
                }

                // This path returns the lowest member's enum name, not its display text, and is
                // also taken when a defined status has no entry in displayValues.
                var values = Enum.GetValues(typeof(EREIGNIS_STATUS)).Cast<EREIGNIS_STATUS>();
                return values.OrderBy(c => c).FirstOrDefault().ToString();
            }
        }

        /// <summary>
        /// Raw event code, read by Code, UcCode and Zentrale.
        /// </summary>
        private ushort code { get; set; }
        [System.Xml.Serialization.XmlAttribute("Code")]
        public ushort Code
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
            }
        }

        /// <summary>
        /// Vergebener Code des Ereignisses in Klartext
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Text")]
        public string UcCode
        {
            get
            {
                CODE res;
                var x = code;
                // As in Status, TryParse plus IsDefined keeps undefined codes away from the
                // display table and sends them to the final fallback.
                if (CODE.TryParse(x.ToString(), out res))
                {
                    if (Enum.IsDefined(typeof(CODE), code))
                    {
                        foreach (DictionaryEntry e in MainWindow.enumDisplayer_CODE.displayValues)
                        {
                            var val = res;

                            if (e.Key.ToString() == val.ToString())
                            {
                                // erg already ends with a space, and the bracketed suffixes below
                                // begin with their own space, so a result reads like "Text  (CPU)"
                                // with two spaces.
                                var erg = (string)e.Value + " ";
                                // Each defined code takes one of three paths: threshold text
                                // returned at once, an object-type suffix added below, or the
                                // plain display text.
                                switch (val)
                                {
                                    case CODE.CODE_P_AL_EIN:
                                    case CODE.CODE_P_AL_EIN1:
                                    case CODE.CODE_P_AL_AUS:
                                    case CODE.CODE_P_AL_AUS1:
                                    case CODE.CODE_P_UB_EIN:
                                    case CODE.CODE_P_UB_EIN1:
                                    case CODE.CODE_P_UB_AUS:
                                    case CODE.CODE_P_UB_AUS1:
                                    case CODE.CODE_P_AUÜ_TU:
                                    case CODE.CODE_P_AUÜ_TU1:
                                    case CODE.CODE_P_AUÜ_LÜ:
                                    case CODE.CODE_P_AUÜ_LÜ1:
                                    case CODE.CODE_P_VARIA_U:
                                    case CODE.CODE_P_VARIA_O:
                                    case CODE.CODE_P_BW:
                                    case CODE.CODE_P_HV:
                                    case CODE.CODE_P_SV:
                                        // The custom format quotes literal text around the digit,
                                        // so code 42 and gruppe 3 give "Text (Schwellwert 42,
                                        // Gruppe 3)"; the number shown is the code value itself.
                                        return erg + "(Schwellwert " + code.ToString("0") + gruppe.ToString("', Gruppe '0')'");
                                    case CODE.CODE_ALARM:
                                    case CODE.CODE_VORALARM:
                                    case CODE.EC_STOERUNG:
                                    case CODE.CODE_ABSCHALTUNG:
                                    case CODE.CODE_EINSCHALTUNG:
                                    case CODE.EC_REVISION:
                                    case CODE.CODE_DRAHTBRUCH:
                                    case CODE.CODE_KURZSCHLUSS:
                                    case CODE.CODE_VERSCHMUTZUNG:
                                    case CODE.CODE_SABOTAGE:
                                    case CODE.CODE_ERDSCHLUSS:
                                    case CODE.EC_NETZAUSFALL:
                                    case CODE.EC_AKKUSTOER:
                                    case CODE.EC_WARTUNG:
                                    case CODE.EC_RESET:
                                    case CODE.CODE_QUITTIERUNG:
                                    case CODE.CODE_P_VARIA:
                                    case CODE.CODE_P_TGL:
                                    case CODE.CODE_P_TGL1:
                                    case CODE.CODE_S_24V:
                                        // These codes leave the switch and get a suffix that
                                        // describes the object that raised them.
                                        break;
                                    default:
                                        // Any other defined code returns its display text with the
                                        // trailing space and no suffix.
                                        return erg;
                                }

                                // The suffix is picked first by the resolved Typ and then, for
                                // some types, by the resolved Gruppe.
                                switch (Typ)
                                {
                                    case OBJTYP.OBJTYP_MELDER:
                                        // A melder object gets a suffix only when Gruppe resolves
                                        // to GRNR_MELDER; otherwise erg is returned unchanged.
                                        if (Gruppe == GRNR.GRNR_MELDER)
                                        {
                                            erg += string.Format(" (Melder {0})", melder);
                                        }
                                        break;
                                    case OBJTYP.OBJTYP_S:
                                        // Object type S uses plural labels for the named groups
                                        // and "(alle)" for every other group.
                                        switch (Gruppe)
                                        {
                                            case GRNR.NAC:
                                                erg += " (NACs)";
                                                break;
                                            case GRNR.BMA:
                                                erg = erg + " " + "(BMAs)";
                                                break;
                                            case GRNR.BSK:
                                                erg += " (BSKs)";
                                                break;
                                            default:
                                                erg += " (alle)";
                                                break;
                                        }
                                        break;
                                    case OBJTYP.OBJTYP_GRUPPE:
                                        // The default case prints the raw gruppe number rather
                                        // than the enum, so a group with no GRNR member still
                                        // shows its real number.
                                        switch (Gruppe)
                                        {
                                            case GRNR.GRNR_UNKNOWN:
                                                erg += " (Gruppe unbekannt)";
                                                break;
                                            case GRNR.GRNR_MELDER:
                                                erg += " (Gruppe Melder)";
                                                break;
                                            case GRNR.GRNR_TUER:
                                                erg += " (Gruppe Tür)";
                                                break;
                                            default:
                                                erg += string.Format(" (Gruppe {0})", gruppe);
                                                break;
                                        }
                                        break;
                                    case OBJTYP.OBJTYP_Z:
                                        // Example: with gruppe 7 and Gruppe resolving to neither
                                        // NAC nor BMA, the result ends in "(Zone 7)".
                                        switch (Gruppe)
                                        {
                                            case GRNR.NAC:
                                                erg += " (NAC)";
                                                break;
                                            case GRNR.BMA:
                                                erg += " (BMA)";
                                                break;
                                            default:
                                                erg += string.Format(" (Zone {0})", gruppe);
                                                break;
                                        }
                                        break;
                                    default:
                                        // The remaining object types are matched again by name
                                        // here, and any type without its own case is labelled
                                        // "(Objekt)".
                                        switch (Typ)
                                        {
                                            case OBJTYP.OBJTYP_UNKNOWN:
                                                erg += " (Gruppe unbekannt)";
                                                break;
                                            case OBJTYP.OBJTYP_CPU:
                                                erg += " (CPU)";
                                                break;
                                            case OBJTYP.OBJTYP_N:
                                                erg += " (Netzwerk)";
                                                break;
                                            case OBJTYP.OBJTYP_B:
                                                erg += " (Bus)";
                                                break;
                                            case OBJTYP.OBJTYP_A:
                                                erg = erg + " " + "(Ausgang)";
                                                break;
                                            case OBJTYP.OBJTYP_E:
                                                erg += " (Eingang)";
                                                break;
                                            case OBJTYP.OBJTYP_T:
                                                erg += " (Tableau)";
                                                break;
                                            case OBJTYP.OBJTYP_K:
                                                erg += " (Koppler)";
                                                break;
                                            case OBJTYP.OBJTYP_L:
                                                erg += " (Leitung)";
                                                break;
                                            default:
                                                erg += " (Objekt)";
                                                break;
                                        }
                                        break;
                                }

                                return erg;
                            }
                        }
                    }
                }
                // Reached when the code has no CODE member or the display table has no entry for
                // it; code 42 with gruppe 3 gives "Unbekanntes Ereignis (Code 42, Gruppe 3)".
                return "Unbekanntes Ereignis " + "(Code " + code.ToString("0") + gruppe.ToString("', Gruppe '0')'");
            }
            set
            {
                code = Code;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public byte level { get; set; }

        /// <summary>
        /// Raw time value; Zeit converts it to text with secondsToTimeString and back with
        /// timeStringToSeconds.
        /// </summary>
        private uint zeit { get; set; }

        [System.Xml.Serialization.XmlAttribute("Zeit")]
        public string Zeit
        {
            get
            {
                DateTime res = new DateTime();
                GLOBAL_ZEIT.init(out res);
                // The XML Zeit attribute holds this formatted text, so a saved record keeps its
                // time only as far as timeStringToSeconds reads back what secondsToTimeString
                // writes.
                return zeit.secondsToTimeString(out res);
            }
            set
            {
                zeit = value.timeStringToSeconds();
            }
        }

        /// <summary>
        /// Raw object-type byte: Type_ carries it into XML and Typ turns it into an OBJTYP.
        /// </summary>
        private byte type { get; set; }

        [System.Xml.Serialization.XmlAttribute("Type")]
        public byte Type_
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        /// <summary>
        /// Typ is kept out of XML because Type_ already stores the same byte.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public OBJTYP Typ
        {
            get
            {
                OBJTYP res;
                var x = type;
                // A byte that parses but has no OBJTYP member falls through to the lowest OBJTYP
                // member, and UcCode then picks its suffix from that member.
                if (Enum.TryParse(x.ToString(), out res))
                {
                    if (Enum.IsDefined(typeof(OBJTYP), type))
                    {
                        return res;
                    }
                }
                var values = Enum.GetValues(typeof(OBJTYP)).Cast<OBJTYP>();
                return values.OrderBy(c => c).FirstOrDefault();
            }
            set
            {
                type = Type_;
            }
        }

        // Das erzeugende Objekt
        private uint gruppe { get; set; }

        [System.Xml.Serialization.XmlAttribute("Gruppe")]
        public uint Gruppe_
        {
            get
            {
                return gruppe;
            }
            set
            {
                gruppe = value;
            }
        }

        /// <summary>
        /// Gruppe is kept out of XML because Gruppe_ already stores the raw number.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public GRNR Gruppe
        {
            get
            {
                GRNR res;
                var x = gruppe;
                if (GRNR.TryParse(x.ToString(), out res))
                {
                    // The raw uint is cast to int for the definition check; an undefined group
                    // resolves to the lowest GRNR member, while UcCode's default branches still
                    // print the raw gruppe.
                    if (Enum.IsDefined(typeof(GRNR), (int)gruppe))
                    {
                        return res;
                    }
                }
                var values = Enum.GetValues(typeof(GRNR)).Cast<GRNR>();
                return values.OrderBy(c => c).FirstOrDefault();
            }
            set
            {
                gruppe = Gruppe_;
            }
        }

        // Auf Gruppe bzw. CPU zurückgeführtes melderindex bzw. melder-Nr.
        [System.Xml.Serialization.XmlAttribute("Melder")]
        public ushort melder { get; set; }

        // Betroffene Zentrale hinter der potentiell untergeordneten Anlage
        private ushort zentrale_ { get; set; }

        /// <summary>
        /// The raw Zentrale number goes to XML through this property, and the Zentrale string
        /// property turns it into display text.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Zentrale")]
        public ushort zentrale
        {
            get
            {
                return zentrale_;
            }
            set
            {
                zentrale_ = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string Zentrale
        {
            get
            {
                // Zero means no Zentrale, shown as an empty string.
                if (zentrale_ == 0) return "";

                CODE res;
                var x = code;
                if (CODE.TryParse(x.ToString(), out res))
                {
                    if (Enum.IsDefined(typeof(CODE), code))
                    {
                        var val = res;

                        // For these three codes the number is hidden even when it is nonzero; for
                        // other codes, including undefined ones, zentrale_ 5 shows as "5".
                        switch (val)
                        {
                            case CODE.CODE_EMPTY:
                            case CODE.CODE_ALARM:
                            case CODE.CODE_START:
                                return "";
                        }
                    }
                }
                return zentrale_.ToString();
            }
            set
            {
                zentrale_ = zentrale;
            }
        }

        // Nächstes Ereignis in der Schleife
        [System.Xml.Serialization.XmlIgnore]
        public ushort next { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public byte check { get; set; }
    }
}
