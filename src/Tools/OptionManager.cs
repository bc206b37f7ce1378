namespace Kuineator.Tools
{
    /// <summary>
    /// Holds no state; PropertyManager keeps one in its static option field.
    /// </summary>
    class OptionManager
    {
        public OptionManager()
        {
        }
    }
}
