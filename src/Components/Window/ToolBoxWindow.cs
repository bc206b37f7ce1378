/*
 * An empty dockable panel; its constructor adds no controls or behavior.
 */
using WeifenLuo.WinFormsUI.Docking;


namespace Kuineator.Components.Window
{
    class ToolBoxWindow : DockContent
    {
        public ToolBoxWindow()
        {

        }
    }
}
