/*
 * Sets up syntax highlighting for MDX query text on top of HighlighterBase. BuildEntryPointScanner
 * stores the tokenizer and the result collection, then links the scanners so that each one built
 * becomes the Child of the next. The block-comment scanner sits at the top and is returned as the
 * entry point, followed by line comments, quoted strings, bracketed names and words. The word
 * scanner colours keywords blue and function names maroon, ignoring case. The file also declares
 * EntityCollection, a plain list of Entity, and CommentBlockNode, which owns one such list.
 */
using System.Drawing;

namespace FrameworkBase.Utils.Highlight
{
    public class MdxHighlighter : HighlighterBase
    {
        /// <summary>
        /// Passes a null parser to the main constructor.
        /// </summary>
        public MdxHighlighter()
            : this(null)
        {
        }

        public MdxHighlighter(IParser parser)
            : base(parser)
        {
        }

        #region HighlighterBase Members
        /// <summary>
        /// Returns a new highlighter that shares this instance's Parser.
        /// </summary>
        public override HighlighterBase Create()
        {
            return new MdxHighlighter(Parser);
        }

        /// <summary>
        /// Bracketed MDX names such as [Measures] are matched as string entities and drawn in
        /// black, so they stand apart from keywords.
        /// </summary>
        protected override IScanner BuildStringScanner()
        {
            StringLineScanner stringLineScanner = new StringLineScanner(Tokenizer, ScannerResult);
            stringLineScanner.StringNode.Entities.Add(new StringEntity("[", "]", "&&"));
            stringLineScanner.StringNode.ForeColor = Color.Black;
            return stringLineScanner;
        }
        /// <summary>
        /// Declared virtual here rather than overriding a base method. Single- and double-quoted
        /// text is matched by a StringBlockScanner and drawn in dark red.
        /// </summary>
        protected virtual IScanner BuildStringBlockScanner()
        {
            StringBlockScanner stringBlockScanner = new StringBlockScanner(Tokenizer, ScannerResult);
            stringBlockScanner.StringNode.Entities.Add(new StringEntity("'", "'", "&"));
            stringBlockScanner.StringNode.Entities.Add(new StringEntity("\"", "\"", "&"));
            stringBlockScanner.StringNode.ForeColor = Color.DarkRed;
            return stringBlockScanner;
        }
        protected override IScanner BuildCommentLineScanner()
        {
            // The cast assumes the base builder returns a CommentLineScanner; any other scanner
            // type throws InvalidCastException.
            CommentLineScanner commentLineScanner = (CommentLineScanner)base.BuildCommentLineScanner();
            // Adds the MDX "--" marker to whatever line-comment markers the base scanner already
            // has.
            commentLineScanner.CommentLineNode.Entities.Add("--");
            return commentLineScanner;
        }
        public override IScanner BuildEntryPointScanner(TokenizerBase tokenizer, OccurrenceCollection scannerResult)
        {
            // These must be set before any Build call, because each builder passes Tokenizer and
            // ScannerResult to the scanner it creates.
            Tokenizer = tokenizer;
            ScannerResult = scannerResult;

            IScanner wordScanner = BuildWordScanner();
            IScanner stringScanner = BuildStringScanner();
            // The chain is built from the bottom up: words, then bracketed strings, then quoted
            // strings, then line comments, then block comments. The last one built is returned, so
            // block comments sit at the top.
            stringScanner.Child = wordScanner;
            IScanner stringBlockScanner = BuildStringBlockScanner();
            stringBlockScanner.Child = stringScanner;
            IScanner commentLineScanner = BuildCommentLineScanner();
            commentLineScanner.Child = stringBlockScanner;
            IScanner commentBlockScanner = BuildCommentBlockScanner();
            commentBlockScanner.Child = commentLineScanner;
            return commentBlockScanner;
        }

        protected override IScanner BuildWordScanner()
        {
            WordScanner wordScanner = new WordScanner(Tokenizer, ScannerResult);
            // The array holds exactly two nodes: index 0 for keywords and index 1 for functions.
            wordScanner.WordNodes = new WordNode[2];
            wordScanner.WordNodes[0] = new WordNode();
            wordScanner.WordNodes[0].IgnoreCase = true;
            wordScanner.WordNodes[0].ForeColor = Color.Blue;
            wordScanner.WordNodes[0].Entities.AddRange(GetKeywords());
            wordScanner.WordNodes[1] = new WordNode();
            wordScanner.WordNodes[1].IgnoreCase = true;
            wordScanner.WordNodes[1].ForeColor = Color.Maroon;
            wordScanner.WordNodes[1].Entities.AddRange(GetFunctions());

            return wordScanner;
        }
        /// <summary>
        /// Builds a new array on each call. The entries are lowercase, and matching relies on
        /// IgnoreCase being set on the node.
        /// </summary>
        private static string[] GetKeywords()
        {
            return new string[] {
"after","all","and","as","asc", "axis", "basc", "bdesc", 
"before", "before_and_after", "by", "cell", "columns", "count", "create", "default_member", "desc",
"description","dimensions","drillthrough","drop","empty","end", "excludeempty", "false", 
"for", "freeze", "from", "includeempty", "is", "item", "lag", "maxrows", "measure", "member", "members", "name",
"non", "null", "on", "or", "post", "properties", "property", "recursive", "rows", "scope", "select", "self", "self_and_after",
"self_and_before", "self_before_after", "session", "set", "this", "true", "type", "uniquename", "update",
"use", "username", "value", "variance", "where", "with", "xor", 
"member_key", "parent_unique_name", "parent_level", "dimension_unique_name"
,"hierarchy_unique_name", "cube_name", "children_cardinality", "format_string", "solve_order", "cube",
"alter", "solve_order", "calculate", "dynamic", "display_folder", "case", "when", "then", "if", "else",
"back_color", "non_empty_behavior", "language", "subcube"
            };
        }
        /// <summary>
        /// Builds a new array on each call; these are coloured maroon by node 1, separately from
        /// the keywords.
        /// </summary>
        private static string[] GetFunctions()
        {
            return new string[] { 
"ascendants", "currentordinal", "exists", "order", "ordinal", "unknownmember", "unorder", 
"addcalculatedmembers", "aggregate", "allmembers", "ancestor", "ancestors", "ascendants", "avg",
"bottomcount", "bottompercent", "bottomsum", "children", "closingperiod", "cousin", "crossjoin", "current", 
"currentmember", "defaultmember", "descendants", "dimension", "distinct", "distinctcount", "drilldownlevel",
"except", "existing", "extract", "filter", "firstchild", "firstsibling", "generate", "head", "hierarchize",
"hierarchy", "iif", "intersect", "isancestor", "isempty", "isgeneration", "isleaf", "issibling",
"lastchild", "lastperiods", "lastsibling", "lead", "leaves", "level", "levels", "linkmember", "max",
"membertostr", "min", "mtd", "nametoset", "nextmember", "nonempty", "nonemptycrossjoin", "openingperiod",
"parallelperiod", "parent", "periodstodate", "predict", "prevmember", "qtd", "rank", "rollupchildren",
"root", "settoarray", "settostr", "sort", "stripcalculatedmembers", "strtomember", "strtoset", "strtotuple",
"strtoval", "strtovalue", "subset", "sum", "tail", "topcount", "toppercent", "topsum", "tupletostr",
"union", "unique", "validmeasure", "visualtotals", "wtd", "ytd","currentcube", "instr"
            };
        }
        #endregion
    }
    public class EntityCollection : System.Collections.Generic.List<Entity>
    {
    }
    /// <summary>
    /// The entity list is created with the node and exposed without a setter, so callers add to
    /// this list rather than replacing it.
    /// </summary>
    public class CommentBlockNode : NodeBase
    {
        private EntityCollection entities = new EntityCollection();

        public EntityCollection Entities
        {
            get { return entities; }
        }
    }
}
