using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorrira.AI.EF.Models
{
    public class PromptModel
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long ID { get; set; }
        public string Name { get; set; }
        public string Prompt { get; set; }
        public string GeneratedText { get; set; }
        public string Model { get; set; }
        public string User { get; set; }
        public string Tag { get; set; }
        public int PromptType { get; set; }
        public long SessionID { get; set; }
        public DateTime CreatedTime { get; set; } = DateTime.Now;
        public DateTime UpdatedTime { get; set; } = DateTime.Now;
    }

    public class ChatModel
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long ID { get; set; }
        public string Name { get; set; }
        public long ItemID { get; set; }
        public string Model { get; set; }
        public string User { get; set; }
        public string Tag { get; set; }
        public DateTime CreatedTime { get; set; } = DateTime.Now;
        public DateTime UpdatedTime { get; set; } = DateTime.Now;
    }
}
