/*
 * Keeps a single list of book projects saved as JSON in ./data/link/project.json. The static
 * Instance loads that file on first use, or creates the folder and writes an empty BookProject if
 * the file is absent. AddProject appends an entry and rewrites the whole file at once. ToProject
 * turns a BookModel into a list entry.
 */
using System.IO;
using System.Linq;
using Dorrira.AI.EF.Models;
using Dorrira.AI.Auto.Configuration;
using Dorrira.AI.Auto.Writer.Models;
using Newtonsoft.Json;

namespace Dorrira.AI.Auto
{
    public class ProjectManager
    {
        /// <summary>
        /// Must stay declared above Instance: static initializers run in text order, and the
        /// constructor reads this path.
        /// </summary>
        public static string LocationPath = "./data/link/project.json";
        public static ProjectManager Instance { get; private set; } = new ProjectManager();
        public BookProject Project { get; set; } = new BookProject();

        private ProjectManager()
        {
            if (File.Exists(LocationPath))
            {
                Read(LocationPath);
            }
            else {
                Directory.CreateDirectory(Path.GetDirectoryName(LocationPath));
                Write(LocationPath, Project);
            }
        }
        /// <summary>
        /// Replaces Project with the file's contents and sorts the entries newest first by
        /// UpdatedTime.
        /// </summary>
        public BookProject Read(string path)
        {
            string text = File.ReadAllText(path);

            Project = JsonConvert.DeserializeObject<BookProject>(text);

            Project.Projects = Project.Projects.OrderByDescending(c => c.UpdatedTime).ToList();

            return Project;
        }

        /// <summary>
        /// Overwrites the whole file with the serialized model and returns the same JSON text.
        /// </summary>
        public string Write(string path, BookProject model)
        {
            string datatext = JsonConvert.SerializeObject(model);

            File.WriteAllText(path, datatext);

            return datatext;
        }

        public ProjectModel ToProject(BookModel model, string location)
        {
            ProjectModel project = new();

            project.Location = location;
            project.Name = model.Name;
            project.Description = model.Description;
            project.ProjectFile = model.GetFileName(location, "bkx");
            project.BookType = model.BookType;
            project.Language = model.Language;
            project.CreatedTime = model.CreatedTime;
            project.UpdatedTime = model.UpdatedTime;

            return project;
        }

        /// <summary>
        /// The new entry goes at the end; newest-first order is restored only on the next Read.
        /// </summary>
        public void AddProject(ProjectModel model) { 
        
            Project.Projects.Add(model);
            Write(LocationPath,Project);
        }
    }
}
