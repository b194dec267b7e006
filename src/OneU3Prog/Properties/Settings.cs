/*
 * Typed access to the settings store kept by ApplicationSettingsBase, all through one shared
 * instance. Each property reads and writes through the base indexer with a key equal to its own
 * name. Each returns its DefaultSettingValue text until a stored value exists. User-scoped
 * properties have setters whose changes stay in memory until Save() writes them.
 * Application-scoped properties have only getters, so their values can change only in the
 * application's configuration, not at run time through this class.
 */
namespace OneU3Prog.Properties {
    
    
    /// <summary>
    /// The program's settings: the user's choices are saved with Save(), the status texts and file
    /// identifiers are application settings.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Created once, when the class is first used. Synchronized wraps it so that access from
        /// several threads is serialized, and Default hands this same wrapper to every caller, so a
        /// value set in one place is seen in all others.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// Use this rather than new Settings(): a second instance would keep its own in-memory
        /// values apart from Default's.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// A culture name that holds its default until it is set; a set value outlives the process
        /// only after Save().
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("de-DE")]
        public string Language {
            get {
                // The indexer returns object, so the cast expects a string to be stored. The key
                // must match a declared setting name, or the base class throws
                // SettingsPropertyNotFoundException.
                return ((string)(this["Language"]));
            }
            set {
                // Changes only the in-memory value; nothing is written here.
                this["Language"] = value;
            }
        }
        
        /// <summary>
        /// Empty by default, so callers get an empty string rather than null before any project
        /// file is stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastPrjFile {
            get {
                return ((string)(this["LastPrjFile"]));
            }
            set {
                this["LastPrjFile"] = value;
            }
        }
        
        /// <summary>
        /// Same scope and empty default as LastPrjFile, and set and saved the same way.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Project_MasterDir {
            get {
                return ((string)(this["Project_MasterDir"]));
            }
            set {
                this["Project_MasterDir"] = value;
            }
        }
        
        /// <summary>
        /// First of the application-scoped values. It has no setter, so this class gives read
        /// access only; the value comes from the application's configuration, or from the attribute
        /// text when the configuration holds none.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("NW1U4")]
        public string NW1U4Identifier {
            get {
                return ((string)(this["NW1U4Identifier"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("BASIS1U3 AE")]
        public string BASIS1U3IdentifierAE {
            get {
                return ((string)(this["BASIS1U3IdentifierAE"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("BASIS1U3 New")]
        public string BASIS1U3IdentifierNew {
            get {
                return ((string)(this["BASIS1U3IdentifierNew"]));
            }
        }
        
        /// <summary>
        /// The default includes the leading dot, as the default of LogFileExtensions does.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".hex")]
        public string BASIS1U3IdentifierNewTestHexFileExtension {
            get {
                return ((string)(this["BASIS1U3IdentifierNewTestHexFileExtension"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".bin")]
        public string LogFileExtensions {
            get {
                return ((string)(this["LogFileExtensions"]));
            }
        }
        
        /// <summary>
        /// The status texts that follow share one pattern: each is a read-only string whose default
        /// is the attribute text. Changing a text means editing the configuration, not calling a
        /// setter.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Gerat Getrennt")]
        public string StatusmeldungGeratGetrennt {
            get {
                return ((string)(this["StatusmeldungGeratGetrennt"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Green Light Info")]
        public string StatusmeldungGreenLightInfo {
            get {
                return ((string)(this["StatusmeldungGreenLightInfo"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Kabel Pruefen")]
        public string StatusmeldungKabelPruefen {
            get {
                return ((string)(this["StatusmeldungKabelPruefen"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Lampentest")]
        public string StatusmeldungLampentest {
            get {
                return ((string)(this["StatusmeldungLampentest"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Ready")]
        public string StatusmeldungReady {
            get {
                return ((string)(this["StatusmeldungReady"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Rotlampentest")]
        public string StatusmeldungRotlampentest {
            get {
                return ((string)(this["StatusmeldungRotlampentest"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Speicher OK")]
        public string StatusmeldungSpeicherOK {
            get {
                return ((string)(this["StatusmeldungSpeicherOK"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Stuetzen Pruefung Limit")]
        public string StatusmeldungStuetzenPruefungLimit {
            get {
                return ((string)(this["StatusmeldungStuetzenPruefungLimit"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("VLFehler")]
        public string StatusmeldungVLFehler {
            get {
                return ((string)(this["StatusmeldungVLFehler"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("VLOK")]
        public string StatusmeldungVLOK {
            get {
                return ((string)(this["StatusmeldungVLOK"]));
            }
        }
        
        /// <summary>
        /// A new setting needs both attributes and an indexer key spelled exactly as the property
        /// name, since the base class finds settings by property name.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Wartungsmodus Befehl")]
        public string StatusmeldungWartungsmodusBefehl {
            get {
                return ((string)(this["StatusmeldungWartungsmodusBefehl"]));
            }
        }
    }
}
