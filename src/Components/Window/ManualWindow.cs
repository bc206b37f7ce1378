/*
 * An empty dockable panel; its constructor adds no controls, settings or handlers.
 */
using WeifenLuo.WinFormsUI.Docking;
using Fireball.Windows.Forms;

namespace Kuineator.Components.Window
{
    class ManualWindow : DockContent
    {
        public ManualWindow()
        {
            
        }

       
    }

    
}
