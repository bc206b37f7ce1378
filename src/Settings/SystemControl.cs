/*
 * Holds no state, and its constructor does nothing, so instances carry no behavior.
 */
namespace Kuineator.Settings
{
    class SystemControl
    {
        public SystemControl()
        {

        }
    }
}
