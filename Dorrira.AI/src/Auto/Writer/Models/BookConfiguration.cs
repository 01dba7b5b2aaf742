/*
 * Plain data types shared by the writer code. They hold the generation config that readers
 * receive, the event payload readers raise, the outline produced from a summary, and project
 * bookkeeping records.
 */
using Dorrira.AI.Auto.Writer.Contract;
using Dorrira.AI.Auto.Writer.Reader;
using Dorrira.AI.EF.Models;
using Dorrira.AI.Writer;
using Microsoft.Extensions.AI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Dorrira.AI.Auto.Writer.Models
{
    /// <summary>
    /// Passed into every template reader. `LLM` is handed to each `OllamaTextController` the
    /// readers create. `Publisher` supplies the template database in "db" mode and the language
    /// lookup used when writing poetry chapters.
    /// </summary>
    public class BookGenerationConfig
    {
        public string Name { get; set; } = "Default";
        public string LLM { get; set; }
        public string Language { get; set; }

        public string Description { get; set; }
        /// <summary>
        /// Typed as `object`, so callers must cast it to whatever they stored in it.
        /// </summary>
        public object Model { get; set; }

        public BookWriterManager Publisher { get; set; }
        public BookModel Book { get; set; }

        public Dictionary<string, object> FieldValues { get; set; } = new Dictionary<string, object>();

        public bool OpenMenu { get; set; } = false;

        public bool SupportMultipleGeneration = false;

    }

    /// <summary>
    /// Readers change the defaults per event. Log lines use `EventName` "LogAdded", and prompt
    /// text, generated text and completion go out as "PromptGenerated", "TextGenerated" and "Done",
    /// the first two with `EventTarget` set to `Action`.
    /// </summary>
    public class DataMessageArgument : EventArgs
    {
        public string Message { get; set; }
        public object Payload { get; set; }
        public string EventName { get; set; } = "Message";
        public EventTargetType EventTarget { get; set; } = EventTargetType.Log;

        public DataMessageArgument(string v)
        {
            Message = v;
        }
    }

    public class GenerativeAIModel
    {
        /// <summary>
        /// Only code in the same assembly can set this; other callers can only read it.
        /// </summary>
        public string ConnectionString { get; internal set; }
        public List<PromptModel> Prompts { get; set; } = new();
        public List<LanguageOption> Languages { get; set; } = new();
        public List<Category> Categories { get; set; } = new();
        public List<PromptTemplate> Templates { get; set; } = new();
        public List<TemplateVariable> TemplateVariables { get; set; } = new();
    }

    /// <summary>
    /// `GetBookOutline` fills `PlainTextInput`, `TransformedPrompt` and `GeneratedOutput` on
    /// success; `TransformingTemplate` is not assigned there.
    /// </summary>
    public class OutlineModel
    {
        public string PlainTextInput { get; set; }
        public string TransformingTemplate { get; set; }
        public string TransformedPrompt { get; set; }
        public string GeneratedOutput { get; set; }
    }
    public class ProjectModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string ProjectFile { get; set; }
        public string BookType { get; set; }
        public string Language { get; set; }
        public bool IsSelected { get; set; }
        /// <summary>
        /// Both timestamps take the local time when the object is created, unless they are later
        /// assigned or loaded over.
        /// </summary>
        public DateTime CreatedTime { get; set; } = DateTime.Now;
        public DateTime UpdatedTime { get; set; } = DateTime.Now;
    }

    public class BookProject
    {
        public string ProjectFile { get; set; }
        public string UserName { get; set; }
        public string MachineName { get; set; }
        public DateTime CreatedTime { get; set; } = DateTime.Now;

        public List<ProjectModel> Projects { get; set; } = new List<ProjectModel>();
    }

    public class MessageArgs : EventArgs
    {
        public string Name { get; set; }
        public string Message { get; set; }
    }
}
