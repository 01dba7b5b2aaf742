/*
 * Declares prompt types, with None as the zero default value.
 */
using System.Collections.Generic;

namespace Dorrira.AI.EF.Models
{
    public enum AIPromptType
    {
        None = 0,
        Input,
        Output,
        Freeform,
        Dictionary
    }
}
