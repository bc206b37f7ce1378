/*
 * Tracks editor tabs docked in one DockPanel. Each AddWindow overload builds an EditWindow, shows
 * it as a document, subscribes its EditWindow_Deactivate handler to the panel's
 * ActiveContentChanged, and records it in tabs. The removal methods save each window, unsubscribe
 * that same handler and dispose the window, which keeps tabs and subscriptions in step.
 * getDocument hands the active tab's syntax document to the analysis side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;


using Kuineator.Components.Window;
using WeifenLuo.WinFormsUI.Docking;
using Fireball.Syntax;

namespace Kuineator.Tools
{
    class EditManager
    {
        DockPanel pn;

        /// <summary>
        /// Holds the open editor windows in the order they were added.
        /// </summary>
        List<EditWindow> tabs;

        public EditManager(DockPanel p)
        {
            this.pn = p;
            this.tabs = new List<EditWindow>();
        }

        //ウィンドウ追加
        public void AddWindow(string path)
        {
            EditWindow wk = new EditWindow(path);
            wk.Show(pn, DockState.Document);
            // Unsubscribing later with a new delegate for the same window and method removes this
            // handler, because delegates compare by target and method.
            pn.ActiveContentChanged += new EventHandler(wk.EditWindow_Deactivate);
            this.tabs.Add(wk);
        }

        //ウィンドウ追加２
        public void AddWindow(string tabname,bool def)
        {
            EditWindow wk = new EditWindow(tabname,1);
            wk.Show(pn, DockState.Document);
            pn.ActiveContentChanged += new EventHandler(wk.EditWindow_Deactivate);
            this.tabs.Add(wk);
        }

        //オーバーロード
        public void AddWindow(string path,StreamReader read)
        {
            String str = read.ReadToEnd();
            // The tab title is the text after the last directory separator: "a/b/c.txt" gives
            // "c.txt". With none, -1 + 1 = 0 keeps the whole path. The full path is stored separately.
            EditWindow wk = new EditWindow(path.Remove(0, path.LastIndexOf(Path.DirectorySeparatorChar) + 1),str);
            wk.path = path;
            wk.Show(pn, DockState.Document);
            pn.ActiveContentChanged += new EventHandler(wk.EditWindow_Deactivate);
            this.tabs.Add(wk);

            // Closes the caller's reader after the text is read, so the caller must not use it
            // again.
            read.Close();
        }
        
        //ウィンドウ削除
        public void RemoveWindow()
        {
            // Assumes the active content is an EditWindow. The steps run as save, drop from tabs,
            // unsubscribe, then dispose.
            if (pn.ActiveContent != null)
            {
                ((EditWindow)pn.ActiveContent).WindowSave();
                this.tabs.Remove((EditWindow)pn.ActiveContent);
                pn.ActiveContentChanged -= new EventHandler(((EditWindow)pn.ActiveContent).EditWindow_Deactivate);
                ((EditWindow)pn.ActiveContent).Dispose();
            }
        }
        //削除　アクティブ以外
        public void OtherRemoveWindow()
        {
            if (pn.ActiveContent != null)
                this.OtherRemoveWindow((EditWindow)pn.ActiveContent);
        }

        public void OtherRemoveWindow(EditWindow w)
        {
            // Every window except w is saved, unsubscribed and disposed. The list is then cleared
            // and refilled with w alone, so w ends as the only tracked tab even if it was not in
            // tabs before.
            foreach(EditWindow wk in tabs)
            {
                if (wk != w)
                {
                    wk.WindowSave();
                    pn.ActiveContentChanged -= new EventHandler(wk.EditWindow_Deactivate);
                    wk.Dispose();
                }
            }
            this.tabs.RemoveRange(0, this.tabs.Count);
            this.tabs.Add(w);
        }
        //削除　全て
        public void AllRemoveWindow()
        {
            // Saves, unsubscribes and disposes every tracked window before clearing the list.
            foreach (EditWindow wk in tabs)
            {
                wk.WindowSave();
                pn.ActiveContentChanged -= new EventHandler(wk.EditWindow_Deactivate);
                wk.Dispose();
            }
            this.tabs.RemoveRange(0, this.tabs.Count);
        }

        //解析機能連動メソッド

        public SyntaxDocument getDocument()
        {
            // Returns null when no content is active. Otherwise the active content must be an
            // EditWindow.
            if (this.pn.ActiveContent == null)
                return null;
            else
                return ((EditWindow)pn.ActiveContent).syntaxDocument1;
        }
    }
}
