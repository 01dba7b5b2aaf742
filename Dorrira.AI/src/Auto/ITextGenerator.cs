/*
 * Defines the contract for a text-generation service: generation with a token cap, translation, a
 * health check and a progress callback. It also defines the stage values that progress can report.
 */
using System.Threading.Tasks;

namespace Dorrira.AI.Auto
{
    public interface ITextGenerator
    {
        void OnCallProgress(TextArgument argument);
        Task<string> GenerateTextAsync(string text, int maxToken);
        Task<TranslationTranslated> TranslateAsync(string text, string src = "en", string dest = "bn");
        Task<bool> HealthCheckAsync();
    }
    public enum ProgressStage
    {
        None,
        ArgumentCreated,
        CallPlaced,
        CallReturned,
        ParsedSuccess,
        ParsedFailure,
        Canceled,
        CallFailed,
        /// <summary>
        /// This member is set explicitly, apart from the values 0 to 7 that the members before it
        /// take in order.
        /// </summary>
        Error = 20
    }

}
