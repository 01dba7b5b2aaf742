/*
 * Declares an event target enum with None as its zero value, plus string constants naming progress
 * message kinds.
 */
using System;

namespace Dorrira.AI.Auto.Writer.Models
{
    public enum EventTargetType
    {
        None = 0,
        Action,
        Log,
        Output,
    }

    /// <summary>
    /// Each constant's value matches its member name.
    /// </summary>
    public static class ProgressMessageType
    {
        public const string Started = "Started";
        public const string PromptGenerated = "PromptGenerated";
        public const string LogAdded = "LogAdded";
        public const string ErrorHappened = "ErrorHappened";
        public const string TextGenerated = "TextGenerated";
        public const string Done = "Done";
    }

}
