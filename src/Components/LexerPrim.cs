/*
 * Shared lexical vocabulary for the editor: regular expressions for whitespace, identifiers,
 * argument lists, operators and type names, the language's keyword strings, and the three edit
 * codes that PwrLexer.ActionJudge returns. Every field is static and starts null or zero. Instance
 * assigns them, so it must run before any lookup, and calling it again builds fresh objects.
 */
using System.Text.RegularExpressions;

namespace Kuineator.Components
{
    static class LexerPrim
    {
        //規則文字列正規表現
        public static Regex Whitetabline;
        public static Regex Whitetabline2;
        public static Regex BlockName;
        public static Regex Blacket;
        public static Regex NEW;
        public static Regex IS;
        public static Regex IN;
        public static Regex CAST;
        public static Regex SYM;
        public static Regex PRIM;
        public static Regex LIST;
        public static Regex DICT;

        //解析文字正規表現
        public static Regex R_IMPORT;
        public static string IMPORT;
        public static Regex R_RETURN;
        public static string RETURN;
        public static Regex R_BREAK;
        public static string BREAK;
        public static Regex R_CONTINUE;
        public static string CONTINUE;
        public static Regex R_THROW;
        public static string THROW;
        public static Regex R_ASSERT;
        public static string ASSERT;
        public static Regex R_ALIAS;
        public static string ALIAS;
        public static Regex R_VAR;
        public static string VAR;
        public static Regex R_CONST;
        public static string CONST;
        public static Regex R_DO;
        public static string DO;
        public static Regex R_ENUM;
        public static string ENUM;
        public static Regex R_BLOCK;
        public static string BLOCK;
        public static Regex R_IF;
        public static string IF;
        public static Regex R_ELSEIF;
        public static string ELSEIF;
        public static Regex R_ELSE;
        public static string ELSE;
        public static Regex R_SWITCH;
        public static string SWITCH;
        public static Regex R_CASE;
        public static string CASE;
        public static Regex R_DEFAULT;
        public static string DEFAULT;
        public static Regex R_WHILE;
        public static string WHILE;
        public static Regex R_FOR;
        public static string FOR;
        public static Regex R_FOREACH;
        public static string FOREACH;
        public static Regex R_IFDEF;
        public static string IFDEF;
        public static Regex R_TRY;
        public static string TRY;
        public static Regex R_CATCH;
        public static string CATCH;
        public static Regex R_FINALLY;
        public static string FINALLY;
        public static Regex R_FUNC;
        public static string FUNC;
        public static Regex R_CLASS;
        public static string CLASS;
        public static Regex R_END;
        public static string END;

        public static string THIS;

        public static Regex CONDI;

        public static int DELETE;

        public static int INSERT;

        public static int ANOMALY;
        
        public static void Instance()
        {
            // Whitetabline needs at least one leading whitespace character. Whitetabline2 allows
            // none, so it matches every string, with an empty match when there is no indent.
            Whitetabline = new Regex(@"^[\s\t]+");
            Whitetabline2 = new Regex(@"^[\s\t]*");
            // Matches an identifier at the start of a string: a letter or underscore, then
            // letters, digits or underscores.
            BlockName = new Regex(@"^[_a-zA-Z][_a-zA-Z0-9]*");
            // Matches a parenthesized, comma-separated list at the start of a string with no
            // nested parentheses. "(a, b)" matches and "(f(x))" does not. Group 1 holds the first
            // item, and group 3 holds the last item when there are several.
            Blacket = new Regex(@"^\(([^,\(\)]*)(,([^,\(\)]*))*\)");
            // NEW, IS, IN and CAST have no anchor, so they find their marker anywhere in the text.
            NEW = new Regex(@"@new");
            IS = new Regex(@"(@is|@nis)");
            IN = new Regex(@"(@in|@nin)");
            CAST = new Regex(@"\$");
            // The two-character forms <>, <= and >= come before < and >, so at a '<' the longer
            // operator is taken.
            SYM = new Regex(@"(\+|-|!|\^|\*|\/|%|~|=|<>|<=|>=|<|>|&|\||::|:\+|:-|:\*|:\/|:%|:\^|:~)");
            // Has no anchor, so it also matches inside a longer word: "print" contains "int".
            PRIM = new Regex(@"(int|byte|float|char|bool)");
            // Group 3 is greedy up to the last '>', so "list<dict<int>>" gives "dict<int>".
            LIST = new Regex(@"(list|stack|queue|func)(<(.*)>)?");
            DICT = new Regex(@"dict(<(.*)>)?");

            // Plain keyword strings. ELSEIF holds "elif".
            IMPORT = "import";
            RETURN = "return";
            BREAK = "break";
            CONTINUE = "continue";
            THROW = "throw";
            ASSERT = "assert";
            ALIAS = "alias";
            VAR = "var";
            CONST = "const";
            DO = "do";
            ENUM = "enum";
            BLOCK = "block";
            IF = "if";
            ELSEIF = "elif";
            ELSE = "else";
            SWITCH = "switch";
            CASE = "case";
            DEFAULT = "default";
            WHILE = "while";
            FOR = "for";
            FOREACH = "foreach";
            IFDEF = "ifdef";
            TRY = "try";
            CATCH = "catch";
            FINALLY = "finally";
            FUNC = "func";
            CLASS = "class";
            END = "end";

            THIS = "this";

            // Group 1 holds the text inside "?(...)" when that text has no parentheses: "?(a = b)"
            // gives "a = b".
            CONDI = new Regex(@"\?\(([^\(\)]*)\)");

            // The three codes must stay distinct. ANOMALY shares 0 with the unset default, so
            // before Instance runs, every code reads as ANOMALY.
            DELETE = 1;

            INSERT = 2;

            ANOMALY = 0;
                
        }
    }
}
