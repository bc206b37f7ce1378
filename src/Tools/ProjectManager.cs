/*
 * ProjectManager keeps a list of Project objects. A Project is built from a project file path: it
 * records the path and its folder, creates empty option lists, then reads the file line by line
 * into configs. Each line adds one entry, either the regex match of a '<...>' that ends at line
 * end or an empty value when there is none. A missing or unreadable file is swallowed, and configs
 * keeps whatever was read before the failure.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Text.RegularExpressions;
namespace Kuineator.Tools
{
    class ProjectManager
    {
        public List<Project> projects;


        public ProjectManager()
        {
            this.projects = new List<Project>();
        }
    }

    class Project
    {
        private string filepath;        //プロジェクトファイル絶対パス

        private string currentpath;     //カレントフォルダ

        private string classpath;       //セキュアクラスパス

        //コンパイルターゲット
        private string compiletarget;

        //ビルドコマンド
        private string prebuildcommand;
        private string postbuildcommand;

        //オプションコンフィグ
        private List<string> configs;

        //オプションディレクトリ
        private List<string> OutputOptions;

        private List<string> BuildOptions;

        private List<string> IncludeLibraries;

        private List<string> ExternalLibraries;

        private List<string> hiddenPaths;

        private List<string> OtherOptions;

        private List<string> PluginStorages;

        /// <summary>
        /// The path must contain a directory separator, because currentpath is everything before
        /// the last one: "a/b/p.txt" gives "a/b". Without one, Remove(-1) throws. Parsing runs last,
        /// once every list exists.
        /// </summary>
        public Project(string path)
        {
            this.filepath = path;
            this.currentpath = path.Remove(path.LastIndexOf(Path.DirectorySeparatorChar));
            this.configs = new List<string>();
            this.OutputOptions = new List<string>();
            this.BuildOptions = new List<string>();
            this.IncludeLibraries = new List<string>();
            this.ExternalLibraries = new List<string>();
            this.hiddenPaths = new List<string>();
            this.OtherOptions = new List<string>();
            this.PluginStorages = new List<string>();
            this.parseProjectFile();
        }

        private void parseProjectFile()
        {
            StreamReader st = null;

            try
            {
                st = new StreamReader(this.filepath);

                
                string line;
                // The match is greedy from the first '<' to a '>' at line end: "a <b> c <d>"
                // yields "<b> c <d>", while "x <y> z" yields an empty match.
                Regex re = new Regex(@"<.*>$");
                while ((line = st.ReadLine()) != null)
                {
                    configs.Add(re.Match(line).Value);
                    Console.Write(configs[configs.Count - 1] + "\n");
                }
            }
            catch
            {
                // Any exception ends parsing quietly. Entries already added stay, and the finally
                // block still closes the reader.
                return;
            }
            finally
            {
                // st is still null when opening the file threw, so there is nothing to close.
                if (st != null) st.Close();
            }
        }

    }
}
