/*
 * Declares six ushort enums that say whether a part exists and, for some, which variant it is.
 * Each has NON_EXISTET at 0 and a DisplayString label equal to the member name.
 */
namespace SYLELIA.BASIS
{
    public enum AE : ushort
    {
        [DisplayString("NON_EXISTET")]
        NON_EXISTET = 0,
        [DisplayString("EXISTET")]
        EXISTET = 1,
    }

    /// <summary>
    /// CONTROL_UNIT, DETEKTOR and TANK add a second variant at 2, while the others stop at 1.
    /// </summary>
    public enum CONTROL_UNIT : ushort
    {
        [DisplayString("NON_EXISTET")]
        NON_EXISTET = 0,
        [DisplayString("OLD")]
        OLD = 1,
        [DisplayString("NEW")]
        NEW = 2,
    }

    public enum DETEKTOR : ushort
    {
        [DisplayString("NON_EXISTET")]
        NON_EXISTET = 0,
        [DisplayString("ONE")]
        ONE = 1,
        [DisplayString("TWO")]
        TWO = 2,
    }

    /// <summary>
    /// Because NON_EXISTET is 0 in every one of these enums, a default or zero-filled value reads
    /// as NON_EXISTET.
    /// </summary>
    public enum NW : ushort
    {
        [DisplayString("NON_EXISTET")]
        NON_EXISTET = 0,
        [DisplayString("EXISTET")]
        EXISTET = 1,
    }

    public enum POWER_SUPPLY : ushort
    {
        [DisplayString("NON_EXISTET")]
        NON_EXISTET = 0,
        [DisplayString("EXISTET")]
        EXISTET = 1,
    }

    public enum TANK : ushort
    {
        [DisplayString("NON_EXISTET")]
        NON_EXISTET = 0,
        [DisplayString("INTERNAL")]
        INTERNAL = 1,
        [DisplayString("EXTERN")]
        EXTERN = 2,
    }

}
