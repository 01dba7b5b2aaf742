/*
 * Models poems and the containers that group them: a Poem keeps its lines on a stack, chapters
 * hold poems, books hold chapters, anthologies hold books, and shelves, complete works, libraries
 * and library owners nest those in turn. Every container creates an empty list in its constructor
 * and exposes it through a settable property, so callers may replace the whole collection. Because
 * lines sit on a stack, every read of a Poem sees the most recently pushed line first.
 */
using System.Collections.Generic;   
using ZaldaRo.ML.Data;
using ZaldaRo.ML.Builder;
using System.Linq; 

namespace ZaldaRo.ML.Poetry
{
    /// <summary>
    /// Poem: A collection of lines e.g. sonnect, villanelle
    /// </summary>
    public class Poem
    {                                             
        private Stack<PlainTextLine> lines;
        public Stack<PlainTextLine> Lines
        {
            get { return lines; }
            set { lines = value; }
        }
        public Dictionary<int, RhymeReplace> LineRhymeScheme { get; set; }
        public string Error { get; set; }
        public Poem()
        {
            lines = new Stack<PlainTextLine>();
            LineRhymeScheme = new Dictionary<int, RhymeReplace>();
        }
        /// <summary>
        /// Copies the stack to an array in pop order, so index 0 is the newest line: after pushing
        /// a, b, c, GetLine(0) returns c and GetLine(2) returns a. An index outside 0 to Count-1
        /// throws IndexOutOfRangeException.
        /// </summary>
        public PlainTextLine GetLine(int atIndex)
        {
            var ls = lines.ToArray();
            return ls[atIndex];
        }
        /// <summary>
        /// Matches only when a line's Representation equals the text exactly, case and spacing
        /// included; an empty poem returns false.
        /// </summary>
        public bool Contains(string line)
        {
            var zzz = lines.Where(x => x.Representation == line).FirstOrDefault();
            return zzz != null;
        }
        /// <summary>
        /// Peek throws InvalidOperationException when no line has been pushed, so callers must
        /// check Lines.Count first.
        /// </summary>
        public PlainTextLine LastLine()
        {
            return lines.Peek();
        }

        /// <summary>
        /// get all the distinct words of the poem
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetAllWordToDictionary()
        {
            var dicts = new Dictionary<string, string>();
            // Each word is stored as both key and value, so a word repeated across lines collapses
            // to one entry; keys use the default ordinal comparer, so differently cased forms stay
            // separate.
            lines.ToList().ForEach(x =>
            {
                x.GetAllWords().ToList().Where(h => !h.IsEmpty()).ToList().ForEach(v => dicts[v] = v);
            });
            return dicts;
        }
        public string GetText()
        {
            var sb = new System.Text.StringBuilder();
            // Walks the stack from the top, so the text lists lines newest to oldest: after
            // pushing a, b, c the result is c, b, a, each ending with a newline.
            foreach (var line in lines)
            {
                // A line whose ToLine returns null still yields an empty line, so the text always
                // has one line per stack entry.
                sb.AppendLine(line.ToLine() ?? "");
            }
            return sb.ToString();
        }
    }
    /// <summary>
    /// A Storylet is a story poem which is indepedent peice of the overall story factor
    /// </summary>
    public class Storylet
    {
        /// <summary>
        /// Storylet only holds a line stack, with the same newest-first order as Poem.
        /// </summary>
        private Stack<PlainTextLine> lines;
        public Stack<PlainTextLine> Lines
        {
            get { return lines; }
            set { lines = value; }
        }
        public Storylet()
        {
            lines = new Stack<PlainTextLine>();
        }
    }
    /// <summary>
    /// A chapter has poem to tell something
    /// </summary>
    public class Chapter
    {
        private List<Poem> poems;
        public List<Poem> Poems
        {
            get { return poems; }
            set { poems = value; }
        }
        public Chapter()
        {
            poems = new List<Poem>();
        }
    }
    /// <summary>
    /// A book has multiple (meaning) chapters
    /// </summary>
    public class Book
    {
        private List<Chapter> chapters;
        public Book()
        {
            chapters = new List<Chapter>();
        }
        public List<Chapter> Chapters
        {
            get { return chapters; }
            set { chapters = value; }
        }
    }
    /// <summary>
    /// A SanKalan has multiple Books 
    /// </summary>
    public class Anthology
    {
        private List<Book> books;
        public Anthology()
        {
            Books = new List<Book>();
        }

        public List<Book> Books
        {
            get { return books; }
            set { books = value; }
        } 
    }
    /// <summary>
    /// Complete work of a person
    /// </summary>
    public class CompleteWorks
    {
        private List<Anthology> sankalans;
        public CompleteWorks()
        {
            sankalans = new List<Anthology>();
        }

        public List<Anthology> Sankalans
        {
            get { return sankalans; }
            set { sankalans = value; }
        }
    }
    /// <summary>
    /// Shelf of a author. A shelf has SanKalan
    /// </summary>
    public class Shelf
    {
        private List<Anthology> sankalans;
        public Shelf()
        {
            sankalans = new List<Anthology>();
        }

        public List<Anthology> Sankalans
        {
            get { return sankalans; }
            set { sankalans = value; }
        }
    }
    /// <summary>
    /// Library where shelf is kept keeps all the author related works
    /// </summary>
    public class Library
    {
        private List<Shelf> walls;
        public Library()
        {
            walls = new List<Shelf>();
        }

        public List<Shelf> Walls
        {
            get { return walls; }
            set { walls = value; }
        }
    }
    public class LibraryOwner
    {
        private List<Library> premisses;
        public LibraryOwner()
        {
            premisses = new List<Library>();
        }

        public List<Library> Premisses
        {
            get { return premisses; }
            set { premisses= value; }
        }
    }

}
