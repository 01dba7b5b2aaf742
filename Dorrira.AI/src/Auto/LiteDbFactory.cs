/*
 * Seeds and loads a database of prompt templates through BookDbContext. InitDatabase builds an
 * in-memory GenerativeAIModel with fixed languages and categories, then hands it to one of the two
 * Import overloads. Each overload writes the seed rows into the context and then calls
 * ReadStaticTemplateIntoDb, which turns the folders and files under ./Data/Templates into
 * categories and templates. CreateDatabase sets DbFileName and exportFileName as shared state, so
 * later calls on the same factory use the last file name passed in. RenderToString is separate
 * from the database path and fills placeholders in one template.
 */
using System;
using System.IO;
using System.Linq;
using Dorrira.AI.Auto.Writer.Models;
using Dorrira.AI.EF;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace Dorrira.AI.Auto
{
    public class LiteDbFactory
    {
        public string DbFileName
        {
            get { return dbFileName; }
            set { dbFileName = value; }
        }

        public string ExportFileName
        {
            get { return exportFileName; }
            set { exportFileName = value; }
        }

        /// <summary>
        /// Default paths are relative, so they resolve against the process's current working
        /// directory. CreateDatabase replaces exportFileName each time it runs.
        /// </summary>
        private string dbFileName = ".\\data\\temp\\templates.db";
        private string exportFileName = ".\\data\\temp\\export.json";

        public LiteDbFactory() { }

        /// <summary>
        /// Opens the file in DbFileName and derives the export name from it; for example "a.db"
        /// gives "a.db.export.json".
        /// </summary>
        internal BookDbContext CreateDatabase()
        {
            this.exportFileName = DbFileName + ".export.json";
            return new BookDbContext(DbFileName);
        }
        /// <summary>
        /// Also stores the given name in DbFileName, so later parameterless calls reuse this file.
        /// </summary>
        internal BookDbContext CreateDatabase(string filename)
        {
            this.DbFileName = filename;
            this.exportFileName = DbFileName + ".export.json";
            return new BookDbContext(filename);
        }

        /// <summary>
        /// Seeds 2 languages and 15 categories with fixed IDs. Top-level groups use thousands
        /// (1000–6000), siblings add one (3001 under the Story tag), and the four poetry subtypes
        /// point to 2000 through ParentID. With no context given, the seed goes through the
        /// file-name overload, which opens and disposes its own context. When a context is passed
        /// in, the caller keeps ownership of it.
        /// </summary>
        public GenerativeAIModel InitDatabase(BookDbContext db = null)
        {
            GenerativeAIModel model = new GenerativeAIModel();

            model.Languages.Add(new Dorrira.AI.EF.Models.LanguageOption { ID = 100, LanguageCode = "en", Language = "English" });
            model.Languages.Add(new Dorrira.AI.EF.Models.LanguageOption { ID = 200, LanguageCode = "bn", Language = "Bengali" });

            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 1000, Name = "Generic", Tags = "Generic" });
            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 2000, Name = "Poetry", Tags = "Poetry" });
            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 3000, Name = "Story", Tags = "Story" });
            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 3001, Name = "Novel", Tags = "Story" });
            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 4000, Name = "Feature", Tags = "Feature" });
            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 4001, Name = "Essay", Tags = "Feature" });
            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 5000, Name = "FacebookPost", Tags = "Facebook" });
            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 5001, Name = "FacebookComment", Tags = "Facebook" });
            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 6000, Name = "Beautify", Tags = "Beautify" });
            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 6001, Name = "Summary", Tags = "Beautify" });
            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 6002, Name = "Translate", Tags = "Beautify" });

            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 2100, Name = "ProsePoetry", Tags = "Poetry", ParentID = 2000 });
            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 2200, Name = "EnglishPoetry", Tags = "Poetry", ParentID = 2000 });
            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 2300, Name = "BanglaPoetry", Tags = "Poetry", ParentID = 2000 });
            model.Categories.Add(new Dorrira.AI.EF.Models.Category { ID = 2400, Name = "TranslatedPoetry", Tags = "Poetry", ParentID = 2000 });

            if (db == null)
            {
                model = Import(model, this.DbFileName);
            }
            else
            {
                model = Import(model, db);
            }
            return model;
        }
        /// <summary>
        /// Replaces {text} first and then each variable's {Name} with its Text. For example, "Write
        /// {text} in {tone}" with text "a poem" and tone = "calm" gives "Write a poem in calm".
        /// Because {text} goes in first, any placeholders inside the supplied text are also
        /// replaced by matching variables.
        /// </summary>
        public string RenderToString(Dorrira.AI.EF.Models.PromptTemplate option, string text)
        {
            string data = option.TemplateText;
            data = data.Replace("{text}", text);

            foreach (var item in option.Variables)
            {
                data = data.Replace("{" + item.Name + "}", item.Text);
            }
            return data;
        }

        /// <summary>
        /// Opens a context for the file with CreateDatabase, which also updates DbFileName. The
        /// context is disposed when the block ends. The returned model carries the file name as its
        /// ConnectionString.
        /// </summary>
        public GenerativeAIModel Import(GenerativeAIModel model, string databaseFileName) {
            using (var db = CreateDatabase(databaseFileName))
            {
                // Languages and categories are inserted only into empty tables, so running Import
                // again does not duplicate the seed. Templates, variables and prompts have no such
                // check and are added every time.
                if (!db.Languages.Any())
                    db.Languages.AddRange(model.Languages);
                if (!db.Categories.Any())
                    db.Categories.AddRange(model.Categories);
                
                // Saves the seed first so the category rows exist before templates and the folder
                // scan look them up.
                db.SaveChanges();

                db.Templates.AddRange(model.Templates);
                db.TemplateVariables.AddRange(model.TemplateVariables);
                db.Prompts.AddRange(model.Prompts);

                db.SaveChanges();

                this.ReadStaticTemplateIntoDb(db);
            }
            model.ConnectionString = databaseFileName;
            return model;
        }
        /// <summary>
        /// Performs the same steps as the file-name overload on a context the caller owns. It
        /// leaves the context open and does not set ConnectionString.
        /// </summary>
        public GenerativeAIModel Import(GenerativeAIModel model, BookDbContext db)
        {
          
                if (!db.Languages.Any())
                {
                    db.Languages.AddRange(model.Languages);
                }
                if (!db.Categories.Any())
                {
                    db.Categories.AddRange(model.Categories);
                }

                db.SaveChanges();

                db.Templates.AddRange(model.Templates);
                db.TemplateVariables.AddRange(model.TemplateVariables);
                db.Prompts.AddRange(model.Prompts);
                db.SaveChanges();
                this.ReadStaticTemplateIntoDb(db);
          
            return model;
        }

        /// <summary>
        /// Each subfolder of ./Data/Templates (relative to the working directory) names a category,
        /// and each file in it becomes a template named after the file, holding the file's text.
        /// Missing categories are created with ParentID 0. Templates are matched on file name plus
        /// category ID: a match gets its text reloaded from disk and its UpdatedTime refreshed.
        /// Only newly inserted templates are counted; two new files and one refreshed file return
        /// 2. If the folder is missing, GetDirectories throws DirectoryNotFoundException.
        /// </summary>
        public int ReadStaticTemplateIntoDb(BookDbContext db)
        {
            int count = 0;
            DirectoryInfo directoryInfo = new DirectoryInfo("./Data/Templates");

            DirectoryInfo[] directories = directoryInfo.GetDirectories();

            foreach (DirectoryInfo dir in directories)
            {
                string category = dir.Name;
                Dorrira.AI.EF.Models.Category? cat = db.Categories.Where(c => c.Name == category).FirstOrDefault();
                if (cat == null)
                {
                    cat = new Dorrira.AI.EF.Models.Category()
                    {
                        Name = category,
                        Description = $"Auto generated for {category}",
                        ParentID = 0,
                        Tags = category
                    };
                    db.Categories.Add(cat);
                    // Saves the new category and reads it back by name so cat carries its
                    // database-assigned ID before templates reference it.
                    db.SaveChanges();
                    cat = db.Categories.Where(c => c.Name == category).FirstOrDefault();

                }
                FileInfo[] files = dir.GetFiles();
                foreach (var file in files)
                {
                    var template = db.Templates.Where(x => x.Name == file.Name && x.CategoryID == cat.ID).FirstOrDefault();
                    if (template == null)
                    {
                        string contentText = File.ReadAllText(file.FullName);
                        template = new Dorrira.AI.EF.Models.PromptTemplate()
                        {
                            Name = file.Name,
                            Description = "Static Template",
                            TemplateText = contentText,
                            LanguageCode = "English",
                            CategoryID = cat.ID
                        };
                        db.Templates.Add(template);
                        db.SaveChanges();
                        count++;
                    }
                    else
                    {
                        string contentText = File.ReadAllText(file.FullName);

                        template.TemplateText = contentText;
                        template.UpdatedTime = DateTime.Now;

                        // Explicitly marks the row as modified so SaveChanges writes the new text
                        // and timestamp.
                        db.Entry(template).State = EntityState.Modified;
                        db.SaveChanges();
                    }

                }
            }

            return count;
        }
    }
}
