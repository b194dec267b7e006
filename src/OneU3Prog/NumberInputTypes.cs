/*
 * Three kinds of number input: Double, Integer and UInteger.
 */
namespace OneU3Prog {

    public enum NumberInputTypes
    {
        Double, Integer, UInteger,
    }
}
