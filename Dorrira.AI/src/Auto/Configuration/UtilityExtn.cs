/*
 * Turns book and chapter records into file names, paths and display labels, deep-copies objects
 * through JSON, and works with {{name}} placeholder templates. Templates are read from disk or
 * from the Templates table. ParseTemplate lists the placeholders in a template text.
 * ReadFileTemplate and RenderTemplate replace each {{key}} with the value stored for that key in a
 * NameValueCollection.
 */
using Dorrira.AI.Auto.Writer.Contract;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;


namespace Dorrira.AI.Auto.Configuration
{
    public static class UtilityExtn
    {
        public const string CurrentBookName = "Book";
        public const string DefaultExtension = "bkx";
        public static string SanitizeFileName(this string input)
        {
            List<char> list = Path.GetInvalidFileNameChars().ToList();
            list.Add(' ');
            string name = input;

            foreach (char invalid in list)
            {
                name = name.Replace(invalid, '_');
            }

            return name.Replace("_", "");
        }

        public static string GetFileName(this EF.Models.BookModel book,
          string folder,
          string extn = DefaultExtension)
        {
            // For example, folder "books" and Name "My Book" give "books\MyBook.bkx" with the
            // default extension.
            return Path.Combine(folder, book.Name.SanitizeFileName() + "." + extn);
        }
        public static string BookTemplateStartPath = "./data/temp";

        public static Dorrira.AI.Writer.BookWriterManager GetTeamBook(this EF.Models.BookModel book,
            string folder)
        {
            // The manager is always built from the .bkx path, so two books whose sanitized names
            // match share one file.
            string filename = book.GetFileName(folder, DefaultExtension);

            return new Dorrira.AI.Writer.BookWriterManager(filename);
        }

        public static string GetLabel(this EF.Models.BookModel book)
        {

            // For example, Title "Dawn" and Name "dawn1" give "Dawn (dawn1)".
            return book.Title + " (" + book.Name + ")";
        }
        public static string GetLabel(this EF.Models.ChapterModel chapter)
        {

            return $"{chapter.Ordinal}. {chapter.Title}";
        }
        /// <summary>
        /// The copy is a System.Text.Json round trip, so only what that serializer writes by
        /// default (public properties) is carried over, and a null input comes back as default(T).
        /// </summary>
        public static T Clone<T>(this T obj)
        {
            // Serialize the object to JSON
            string json = JsonSerializer.Serialize(obj);

            // Deserialize the JSON back into a new object
            T clone = JsonSerializer.Deserialize<T>(json);

            return clone;
        }

        public static string ReadFileTemplate(this System.Collections.Specialized.NameValueCollection parameters, string fileName)
        {
            string rendered = File.ReadAllText(fileName);

            foreach (string key in parameters.AllKeys)
            {
                rendered = rendered.Replace("{{" + key + "}}", parameters[key]);
            }
            return rendered;
        }
        public static string RemoveNewLine(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            // "\r\n" is replaced first so that a Windows line break becomes one '/' rather than
            // two; for example, "a\r\nb" gives "a/b".
            text = text.Replace("\r\n", "/")
                .Replace(Environment.NewLine, "/")
                .Replace("\n", "/");
            return text;
        }


        public static string ReadFromTemplate(this string fileName, string category = "Generic")
        {
            try
            {
                string folder = TemplateConstant.StartFolder + "/Data/Templates/" + category + "/" + fileName;
                string t_text = File.ReadAllText(folder);
                return t_text;
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing file or directory, is wrapped with the
                // original exception kept as InnerException.
                throw new Exception("No template or category found in disk", ex);
            }
        }

        public static string ReadFromTemplate(this EF.BookDbContext db,
            string fileName, string category = "Generic")
        {
            try
            {
                var templates = from x in db.Templates
                           where x.Name == fileName
                           select x;
                if (!string.IsNullOrEmpty(category))
                {
                    long catid =
                    (from x in db.Categories
                     where x.Name == category
                     select x).FirstOrDefault().ID;
                    templates = from x in templates
                           where x.CategoryID == catid
                           select x;
                }

                // The first template with a matching Name is returned; if there is none,
                // FirstOrDefault yields null and the resulting exception is wrapped below.
                return templates.FirstOrDefault().TemplateText;
            }
            catch (Exception ex)
            {
                throw new Exception("No template or category found in database", ex);
            }
        }

        public static string RenderTemplate(this System.Collections.Specialized.NameValueCollection parameters, string template)
        {

            string rendered = template;
            foreach (string key in parameters.AllKeys)
            {
                rendered = rendered.Replace("{{" + key + "}}", parameters[key]);
            }
            return rendered;
        }

        public static System.Collections.Specialized.NameValueCollection ParseTemplate(this string template)
        {
            List<EF.Models.TemplateVariable> returnList = new List<EF.Models.TemplateVariable>();
            string rest = template;
            while (true)
            {
                // Each pass takes the text after the next "{{" and before the next "}}", then
                // continues after that "}}"; a "{{" with no closing "}}" ends the scan.
                int start = rest.IndexOf("{{");
                if (start >= 0)
                {
                    // Start extracting the result
                    string afterOpen = rest.Substring(start + 2);
                    int end = afterOpen.IndexOf("}}");
                    if (end >= 0)
                    {
                        // Nothing is trimmed or checked, so "{{a{{b}}" yields the name "a{{b".
                        string name = afterOpen.Substring(0, end);
                        System.Diagnostics.Debug.WriteLine(name);
                        var variable = new EF.Models.TemplateVariable();
                        variable.Text = name;
                        variable.Name = name;
                        variable.TemplateID = 0;
                        returnList.Add(variable);
                        rest = afterOpen.Substring(end + 2);
                    }
                    else
                    {
                        break;
                    }
                }
                else
                    break;
            }
            System.Collections.Specialized.NameValueCollection parameters =
                new System.Collections.Specialized.NameValueCollection();
            // Each name is added with itself as its value, and repeated placeholders are appended,
            // so "{{x}} {{x}}" maps x to "x,x".
            returnList.ForEach(m => parameters.Add(m.Name, m.Text));
            return parameters;
        }
    }
}
