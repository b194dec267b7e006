namespace OneU3Prog.Localization
{
    /// <summary>
    /// Texts of the device dialogs, kept in the program's resources.
    /// </summary>
    internal static class Resources
    {
        internal static string String15
        {
            get { return Properties.Resources.ResourceManager.GetString("String15", Properties.Resources.Culture); }
        }
    }
}
