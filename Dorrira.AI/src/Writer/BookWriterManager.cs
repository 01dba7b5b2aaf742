using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorrira.AI.EF;
using Dorrira.AI.EF.Models;
using Microsoft.EntityFrameworkCore;

namespace Dorrira.AI.Writer
{
    /// <summary>
    /// Reads and writes the books and chapters of one .bkx file. Close() releases the file (so that it
    /// can be copied); Db opens it again when it is used next.
    /// </summary>
    public class BookWriterManager
    {
        private BookDbContext db;

        public string FileFullDbPath { get; }

        public BookDbContext Db => db ?? Open();

        public BookWriterManager(string fileName)
        {
            FileFullDbPath = Path.GetFullPath(fileName);
            Open();
        }

        public BookDbContext Open()
        {
            db?.Dispose();
            db = new BookDbContext(FileFullDbPath);
            return db;
        }

        public void Close()
        {
            db?.Dispose();
            db = null;
        }

        public List<BookModel> GetBooks()
        {
            return Db.Books.Include(b => b.Chapters).ToList();
        }

        public BookModel GetBookWithDetailsByName(string name)
        {
            return Db.Books.Include(b => b.Chapters).FirstOrDefault(b => b.Name == name);
        }

        public BookModel CreateBook(BookModel book)
        {
            Db.Books.Add(book);
            Db.SaveChanges();
            return book;
        }

        public ChapterModel CreateChapter(ChapterModel chapter)
        {
            Db.Chapters.Add(chapter);
            Db.SaveChanges();
            return chapter;
        }

        public ChapterModel SaveChapterDetails(ChapterModel chapter)
        {
            Save(chapter, chapter.ID);
            return chapter;
        }

        public BookModel SaveBookDetails(BookModel book)
        {
            Save(book, book.ID);
            return book;
        }

        public string GetLanguage(string code)
        {
            return Db.Languages.Where(l => l.LanguageCode == code).Select(l => l.Language).FirstOrDefault() ?? code;
        }

        private void Save<T>(T entity, long id) where T : class
        {
            T stored = id == 0 ? null : Db.Find<T>(id);
            if (stored == null)
                Db.Add(entity);
            else if (!ReferenceEquals(stored, entity))
                Db.Entry(stored).CurrentValues.SetValues(entity);
            Db.SaveChanges();
        }
    }
}
