/*
 * Holds no state, and its constructor does nothing, so instances carry no behavior.
 */
using System.Windows.Forms;
using System.Security.Permissions;

namespace Kuineator.Tools
{
    class LayoutManager
    {
        public LayoutManager()
        {
            
        }
    }
}
