using System.IO;
using Dorrira.AI.EF.Models;
using Microsoft.EntityFrameworkCore;

namespace Dorrira.AI.EF
{
    /// <summary>
    /// One SQLite file (a .bkx book or templates.db): books with their chapters, languages,
    /// categories, prompt templates with their variables, prompts and chats.
    /// </summary>
    public class BookDbContext : DbContext
    {
        public string FileName { get; }

        public DbSet<BookModel> Books { get; set; }
        public DbSet<ChapterModel> Chapters { get; set; }
        public DbSet<LanguageOption> Languages { get; set; }
        public DbSet<Category> Categories { get; set; }
        public DbSet<PromptTemplate> Templates { get; set; }
        public DbSet<TemplateVariable> TemplateVariables { get; set; }
        public DbSet<PromptModel> Prompts { get; set; }
        public DbSet<ChatModel> Chats { get; set; }

        public BookDbContext(string fileName)
        {
            FileName = fileName;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            Database.EnsureCreated();
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite($"Data Source={FileName}");
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<BookModel>().HasMany(b => b.Chapters).WithOne().HasForeignKey(c => c.BookID);
            modelBuilder.Entity<PromptTemplate>().HasMany(t => t.Variables).WithOne().HasForeignKey(v => v.TemplateID);
        }
    }
}
