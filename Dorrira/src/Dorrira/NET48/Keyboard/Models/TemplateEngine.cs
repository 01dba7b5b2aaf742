/*
 * Declares an empty engine type that holds no state and has only a parameterless constructor.
 */
namespace Dorrira.NET48.Keyboard.Models
{
    public class TemplateEngine
    {
        public TemplateEngine()
        {
        }
    }
}
