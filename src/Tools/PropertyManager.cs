/*
 * Holds editor settings in plain backing fields and creates the shared manager objects. Setting
 * CharacterCode also pushes the value to FileControl.CharacterCode. The constructor sets every
 * setting through its property, so the defaults reach FileControl too.
 */
using Kuineator.Settings;
using Kuineator.Tools;
using Kuineator.Components.Window;

using WeifenLuo.WinFormsUI.Docking;

namespace Kuineator.Tools
{
    class PropertyManager
    {
        //文字コード
        private string _charcode;
        public string CharacterCode
        {
            get { return this._charcode; }
            set {
                // FileControl is updated before the field, so after each set both hold the same
                // value.
                FileControl.CharacterCode = value;
                this._charcode = value;
            }

        }
        //プロジェクト数
        private int _pronum;
        public int projectnum
        {
            get { return this._pronum; }
            set { this._pronum = value; }
        }

        //インデント・半角・改行マークの可視性
        private bool _indentv;
        public bool indentVisible
        {
            get { return this._indentv; }
            set { this._indentv = value; }
        }
        private bool _spacev;
        public bool spaceVisible
        {
            get { return this._spacev; }
            set { this._spacev = value; }
        }
        private bool _newlinev;
        public bool newlineVisible
        {
            get { return this._newlinev; }
            set { this._newlinev = value; }
        }



        //オートリストの可変
        private bool _turnable;
        public bool Turnable
        {
            get { return this._turnable; }
            set { this._turnable = value; }
        }

        //クイックツールの可変
        private bool _toollevel;
        public bool Toollevel
        {
            get { return this._toollevel; }
            set { this._toollevel = value; }
        }

        //外部マネージャー群
        public static CostumManager custom;
        public static EditManager editmag;
        public static EnumManager environ;
        public static OptionManager option;
        public static ProjectManager project;
        public static TabManager tabmag;
        

        //コンストラクタ
        public PropertyManager(DockPanel pn)
        {
            custom = new CostumManager();
            editmag = new EditManager(pn);
            environ = new EnumManager();
            option = new OptionManager();
            project = new ProjectManager();
            tabmag = new TabManager();
            

            // Goes through the property setter, so FileControl receives the SHIFTJIS value as
            // well.
            this.CharacterCode = Kuineator.SHIFTJIS;
            this.projectnum = 0;
            this.indentVisible = true;
            this.spaceVisible = true;
            this.newlineVisible = true;
            this.Turnable = true;
            this.Toollevel = true;
        }
    }
}
