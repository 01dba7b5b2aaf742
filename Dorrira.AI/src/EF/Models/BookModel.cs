using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorrira.AI.EF.Models
{
    public class BookModel
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long ID { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string User { get; set; }
        public string BookType { get; set; }
        public string Language { get; set; }
        public string Description { get; set; }
        public string Summary { get; set; }
        public string Outline { get; set; }
        public string PromptText { get; set; }
        public DateTime CreatedTime { get; set; } = DateTime.Now;
        public DateTime UpdatedTime { get; set; } = DateTime.Now;

        public List<ChapterModel> Chapters { get; set; } = new List<ChapterModel>();

        public BookModel() { }

        public BookModel(string name, string user, string bookType)
        {
            Name = name;
            Title = name;
            User = user;
            BookType = bookType;
        }
    }

    public class ChapterModel
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long ID { get; set; }
        public long BookID { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public int Ordinal { get; set; }
        public string User { get; set; }
        public string Language { get; set; }
        public string Summary { get; set; }
        public string PromptText { get; set; }
        public string GeneratedText { get; set; } = "";
        public DateTime CreatedTime { get; set; } = DateTime.Now;
        public DateTime UpdatedTime { get; set; } = DateTime.Now;

        public ChapterModel() { }

        public ChapterModel(long bookId, string name, int ordinal)
        {
            BookID = bookId;
            Name = name;
            Title = name;
            Ordinal = ordinal;
        }
    }
}
