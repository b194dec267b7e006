namespace SYLELIA.BASIS {
    /// <summary> 
    /// Benutzerdefiniertes Attribut für Aufzählungsfelder mit Anzeigetext und Ressourcenschlüssel. 
    /// </summary> 
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class DisplayStringAttribute : System.Attribute {
        #region Fields (1)

        /// <summary>
        /// Stays null when the parameterless constructor is used; callers then rely on ResourceKey.
        /// </summary>
        private readonly string value;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// /constructor
        /// </summary>
        /// <param name="v">value</param>
        public DisplayStringAttribute(string v) {
            // The display text used directly, as an alternative to a resource lookup via
            // ResourceKey.
            this.value = v;
        }

        /// <summary>
        /// /constructor
        /// </summary>
        public DisplayStringAttribute() {
        }

        #endregion Constructors

        #region Properties (2)

        /// <summary>
        /// value
        /// </summary>
        public string Value {
            get { return value; }
        }

        /// <summary>
        /// Resourcekey
        /// </summary>
        public string ResourceKey { get; set; }

        #endregion Properties
    }
}
