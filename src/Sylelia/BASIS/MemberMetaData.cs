/*
 * Holds a member's range, visibility, address and number-system settings as plain fields.
 */
namespace SYLELIA.BASIS {
    using System;

    [Serializable]
    internal class MemberMetaData {
        public Int64 Min;
        public UInt64 Max;
        public Boolean Visible;
        public String Adress;
        public String DenominationalNumberSystem;
    }
}
