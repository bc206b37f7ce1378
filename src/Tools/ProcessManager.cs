/*
 * Holds no state, and its constructor does nothing, so instances carry no behavior.
 */
namespace Kuineator.Tools
{
    class ProcessManager
    {
        public ProcessManager()
        {
            
        }
    }
}
