namespace SYLELIA.NW
{
    /// <summary>
    /// Region ids of the KDF; MainWindow starts its state hex dump at the test class region.
    /// </summary>
    public enum SYLELIA_REGION_IDS
    {
        /// <summary>
        /// The code does not show this region's value; it stands unset here.
        /// </summary>
        SYLELIA2_TESTCLASS_ID,
    }
}
