/*
 * Entity Framework row pairing a name with its text under a database-generated long key. DataType
 * defaults to String, the name of the string type, TemplateID defaults to 0, and both timestamps
 * default to local time at construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorrira.AI.EF.Models
{
    public class TemplateVariable
    {
        [Required]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long ID { get; set; }
        [Required]
        public string Name { get; set; }

        [Required]
        public string Text { get; set; }

        public string DataType { get; set; } = typeof(string).Name;
        public long TemplateID { get; set; } = 0;
        public DateTime CreatedTime { get; set; } = DateTime.Now;
        public DateTime UpdatedTime { get; set; } = DateTime.Now;
    }
}
