namespace Kuineator.Settings
{
    /// <summary>
    /// Holds the name of the encoding that opening and saving files use; PropertyManager sets it.
    /// </summary>
    static class FileControl
    {
        public static string CharacterCode;
    }
}
