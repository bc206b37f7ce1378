namespace Kuineator.Tools
{
    /// <summary>
    /// Holds no state; PropertyManager keeps one in its static tabmag field.
    /// </summary>
    class TabManager
    {
        public TabManager()
        {
        }
    }
}
