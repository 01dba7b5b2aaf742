/*
 * Implements ITextGenerator without doing any generation: text and translation calls return null,
 * and the health check returns false. Only OnCallProgress acts, forwarding the argument to
 * OnTextCallProgress subscribers.
 */
using System;
using System.Threading.Tasks;

namespace Dorrira.AI.Auto
{
    public class PythonTextController : ITextGenerator
    {
        public event EventHandler<TextArgument> OnTextCallProgress;

        public Task<string> GenerateTextAsync(string text, int maxToken)
        {
            return Task.FromResult<string>(null);
        }

        public Task<bool> HealthCheckAsync()
        {
            return Task.FromResult(false);
        }

        public void OnCallProgress(TextArgument argument)
        {
            if (OnTextCallProgress != null)
            {
                OnTextCallProgress(this, argument);
            }
        }


        public Task<TranslationTranslated> TranslateAsync(string text, string src = "en", string dest = "bn")
        {
            return Task.FromResult<TranslationTranslated>(null);
        }
    }
}
