/*
 * Drives two local services: a chat client bound to an Ollama endpoint for text generation, and a
 * separate HTTP translation service reached through ApiClient. Endpoint addresses live in the
 * static OllamaModel.Settings and launched processes in the static Factory list, and every
 * controller instance shares both, so a load method that starts a process also rewrites the
 * address later calls use. LoadOllmaAsync and LoadTranslationAsync first probe whether their
 * service answers and start the bundled executable only when it does not. The request methods then
 * POST TranslationRequest bodies and read TranslationTranslated replies. The remaining classes are
 * JSON data shapes.
 */
using Microsoft.Extensions.AI;
using Newtonsoft.Json;
using OllamaSharp;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Dorrira.AI.Auto
{
    /// <summary>
    /// Progress event payload. The parameterless form marks an argument as just created, while the
    /// text form marks successfully parsed output and carries that text.
    /// </summary>
    public class TextArgument : EventArgs
    {
        public ProgressStage Stage { get; set; } = ProgressStage.ArgumentCreated;
        public string GeneratedText { get; set; }

        public TextArgument() 
        { 
          this.Stage = ProgressStage.ArgumentCreated;
        }

        public TextArgument(string text)
        {
            this.Stage = ProgressStage.ParsedSuccess;
            this.GeneratedText = text;
        }
    }

    /// <summary>
    /// The controller inherits these static members, so they are shared process-wide by every
    /// controller instance.
    /// </summary>
    public class OllamaModel
    {
        /// <summary>
        /// Holds the processes started by the load methods, found by Name. Lookups take the last
        /// match, so a wrapper added again by a repeated load is the one reused.
        /// </summary>
        public static List<ProcessInvoker> Factory = new List<ProcessInvoker>();
        /// <summary>
        /// The parameterless controller constructor needs at least one entry here and uses the last
        /// one as its model.
        /// </summary>
        public static List<string> SmallModels = new List<string>();

        /// <summary>
        /// Returns the name field of each entry in the reply's models array. Any failure ends in
        /// the empty catch and returns the names gathered so far, often none; this includes a
        /// non-success status or a missing models array, whose null makes the foreach throw.
        /// </summary>
        public static async Task<List<String>> GetRequestApiModelsAsync()
        {
            string url = Settings.OllamBaseAddress+"/api/tags";
            List<string> models = new List<string>();
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    HttpResponseMessage response = await client.GetAsync(url);

                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception($"Error: {response.StatusCode}");
                    }

                    string responseBody = await response.Content.ReadAsStringAsync();
                    JObject jsonResponse = JObject.Parse(responseBody);
                   
                    foreach (JToken modelToken in jsonResponse["models"])
                    {
                        JObject model = (JObject)modelToken;
                        string name = (string)model["name"];
                        models.Add(name);
                    }
                }
            }
            catch
            {

            }
            return models;
        }
        /// <summary>
        /// Returns the reported version string. It returns 0.0 when the request fails, the status
        /// is not successful, or the body has no version field, since calling ToString on that null
        /// throws.
        /// </summary>
        public static async Task<string> GetRequestApiVersionAsync()
        {
            var version = "";
            try
            {
                using (HttpClient client = new HttpClient())
                {

                    string url = Settings.OllamBaseAddress + "/api/version";  
                    HttpResponseMessage response = await client.GetAsync(url);

                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception($"Error: {response.StatusCode}");
                    }

                    string responseBody = await response.Content.ReadAsStringAsync();
                    JObject jsonResponse = JObject.Parse(responseBody);
                    version =jsonResponse["version"].ToString(); 
                    
                }
            }
            catch
            {
                version = "0.0";
            }
            return version;
        }
        /// <summary>
        /// LoadOllmaAsync and LoadTranslationAsync overwrite these defaults when they launch a
        /// process.
        /// </summary>
        public static OllamaSettings Settings { get; set; }=new OllamaSettings();
    }

    public class OllamaTextController : OllamaModel,ITextGenerator
    {
        /// <summary>
        /// Bound at construction to one model and the base address current at that time. Later
        /// changes to Settings.OllamBaseAddress do not redirect it.
        /// </summary>
        private IChatClient chat;

        public event EventHandler<string> OnTextGenerated;
        public event EventHandler<TextArgument> OnTextCallProgress;

        private void WriteLine(string text)
        {
           this.OnTextGenerated?.Invoke(this, text);
        }
        /// <summary>
        /// Each assignment in this class points it at Settings.TranslateBaseAddress as it stands at
        /// that moment; HealthCheckAsync replaces it on every call.
        /// </summary>
        public ApiClient ApiClient { get; set; }
        public string SLM { get; set; } = "phi3.5";
        /// <summary>
        /// Uses the last entry of SmallModels as the model and throws when the list is empty, so
        /// SmallModels must be filled before this constructor runs.
        /// </summary>
        public OllamaTextController()
        {
            if (!OllamaModel.SmallModels.Any()) throw new Exception("No model selected");
            SLM = OllamaModel.SmallModels.LastOrDefault();
            chat = new OllamaApiClient(new Uri(OllamaModel.Settings.OllamBaseAddress), SLM);
        }
        /// <summary>
        /// A call with no arguments binds to the parameterless constructor, not to this one.
        /// </summary>
        public OllamaTextController(string  model= "ollama3.2")
        {
            SLM = model;
            chat = new OllamaApiClient(new Uri(OllamaModel.Settings.OllamBaseAddress), model);
        }
      
        /// <summary>
        /// A /health probe decides what happens. If the service answers, a sample sentence is
        /// translated and written to debug output, and nothing is launched. Otherwise the last
        /// registered translate.exe wrapper is reused, or a new one is built to serve on port
        /// 11380, and the process is started and appended to Factory. Exceptions go only to debug
        /// output. The returned wrapper is null when the service already answered and none had been
        /// registered.
        /// </summary>
        public async Task<ProcessInvoker> LoadTranslationAsync()
        {
            ProcessInvoker wrapper = OllamaModel.Factory.Where(x => x.Name =="translate.exe").LastOrDefault();

            try
            {
                // Besides the result, this call replaces this.ApiClient.
                bool ispresent = await this.HealthCheckAsync();

                if (ispresent)
                {
                    Debug.WriteLine("Service Existed. Testing...");
                    var ttext = await TranslateAsync("We are fine here.", "en","bn");
                    Debug.WriteLine("Translated:" + ttext.translated);
                }
                else if (wrapper == null)
                {
                    string exefile = Path.Combine(Environment.CurrentDirectory, "AI", "API", "translate", "", "translate.exe");
                    wrapper = new ProcessInvoker(exefile) { 
                        LaunchThread=true,
                        Arguments="server 11380" ,
                        Port = 11380,
                        Host="localhost",
                        Name="translate.exe"
                    };
                    wrapper.RunTaskInProgress += Wrapper_RunTaskInProgress;
                    OllamaModel.Settings.TranslateBaseAddress=$"http://{wrapper.Host}:{wrapper.Port}";
                    this.ApiClient =new ApiClient(OllamaModel.Settings.TranslateBaseAddress);
                }
                if (!ispresent)
                {
                    Debug.WriteLine("Not existed, running");
                    // Because it is registered after the start call, a later load finds this
                    // wrapper in Factory and reuses it instead of building another.
                    wrapper.RunAsync();
                    OllamaModel.Factory.Add(wrapper);
                }
            }
            catch (Exception ex) 
            {
                Debug.WriteLine(ex);
            }
            return wrapper;
        }
        /// <summary>
        /// Generates a short answer through the chat client as a probe, and a non-empty reply means
        /// the service is running. Otherwise it reuses the last registered ollama.exe wrapper, or
        /// builds one with the arguments run phi3.5 and OLLAMA_MODELS pointed at the bundled models
        /// folder. It then starts the wrapper and registers it in Factory. Outer exceptions are
        /// written to debug output, and the wrapper is returned as found or built.
        /// </summary>
        public async Task<ProcessInvoker> LoadOllmaAsync()
        {
            
            ProcessInvoker wrapper = OllamaModel.Factory.Where(x => x.Name == "ollama.exe").LastOrDefault();
            try
            {
                string sampletext;
                try
                {
                    // The probe goes through this.chat, which keeps the address it was built with.
                    // Any exception becomes null, which counts as not running.
                    sampletext = await this.GenerateTextAsync("What is capital of the India", 100);
                }
                catch (Exception)
                {
                    sampletext = null;
                }
                if(!string.IsNullOrEmpty(sampletext))
                {
                    Console.WriteLine("Existed!");
                }
                else if (wrapper == null)
                {
                    string[] args = new string[] { "run", "phi3.5" };
                    string diskpath = Path.Combine(Environment.CurrentDirectory, "AI", "API", "Ollama", "models");
                    // Without a target this sets the variable for the current process only. Child
                    // processes started afterwards inherit that environment by default, so it has
                    // to run before the start call.
                    Environment.SetEnvironmentVariable("OLLAMA_MODELS", diskpath);
                    string exefile = Path.Combine(Environment.CurrentDirectory, "AI", "API", "Ollama","ollama.exe");
                    string argsall = string.Join(" ", args);
                    wrapper = new ProcessInvoker(exefile)
                    {
                        Arguments = argsall,
                        Port=11434, 
                        LaunchThread=true, 
                        Name="ollama.exe"
                    };
                    // Rewrites the shared address to port 11434. This instance's chat client keeps
                    // its original Uri, so only controllers created afterwards use the new value.
                    OllamaModel.Settings.OllamBaseAddress = $"http://localhost:{wrapper.Port}";
                }
                else {
                    Console.WriteLine("Initialized");
                }
                if (string.IsNullOrEmpty(sampletext))
                {
                    Console.WriteLine("Not existed, running");
                    wrapper.RunAsync();
                    OllamaModel.Factory.Add(wrapper);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Can not run ollama here: "+ex?.ToString());
            }
            return wrapper;
        }
        private void Wrapper_RunTaskInProgress(object sender, DataReceivedEventArgs e)
        {
            Debug.WriteLine(e.Data);
        }

        /// <summary>
        /// Sends a two-message history, a fixed system instruction followed by the question, with
        /// output capped at maxTokens, and returns the reply text. Errors are printed to the
        /// console and rethrown, so the caller's catch still sees them.
        /// </summary>
        public async Task<string> GenerateTextAsync(string question = "What is capital of the India", int maxTokens=100)
        {
            try
            {
                List<ChatMessage> history = new List<ChatMessage>();
                ChatMessage chatMessage1 = new ChatMessage(Microsoft.Extensions.AI.ChatRole.System, "You are an author. Write the content as instructed.");
                history.Add(chatMessage1);
                ChatMessage chapterPromptMessage = new ChatMessage(ChatRole.User, question);
                history.Add(chapterPromptMessage);
                Debug.WriteLine($"\nThe prompt at {DateTime.Now} \nis: {question}");
                ChatResponse response = await this.CompleteAsync(history, new ChatOptions { MaxOutputTokens = maxTokens });
                string textbody = response.Text;
                Debug.WriteLine($"\nThe text generated at {DateTime.Now} \nis: {textbody}");
                return textbody;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Runs a separate executable instead of calling the HTTP service. A fresh id, 32 hex
        /// characters from a Guid with its dashes removed, prefixes four variable names for method,
        /// text, source and destination. These are passed to CaptureConsoleAsync, and the same id
        /// is passed as run &lt;id&gt; on the command line. The captured console output is cut down
        /// to the text between the code tags.
        /// </summary>
        public async Task<string> TranslateByLibraryAsync(string text,string src="en",string dest="bn")
        {
            string activityid = Guid.NewGuid().ToString().Replace("-", "").Replace("_", "");
            var variables = new Dictionary<string, string> {
                     {"trans_"+ activityid + "_method", "translate"},
                     {"trans_" + activityid + "_arg_text", text},
                     {"trans_" + activityid + "_arg_src", src },
                     {"trans_" + activityid + "_arg_dest", dest },
       };
            string exefile = Path.Combine(Environment.CurrentDirectory, "AI", "API", "googletrans", "Library", "Library.exe");
            ProcessInvoker wrapper = new ProcessInvoker(exefile)
            {
                Arguments = "run "+activityid
            };
            text = await wrapper.CaptureConsoleAsync(variables);
            text=GetExtract(text,  "<code|code>", "</code|code>");
            return await Task.FromResult(text);
        }
        /// <summary>
        /// Returns the text between the first tagStart and the next tagEnd after it. A missing
        /// start tag returns the whole input, and a missing end tag returns everything after the
        /// start tag. Example: x&lt;a&gt;hi&lt;/a&gt;y with tags &lt;a&gt; and &lt;/a&gt; finds
        /// index 1, moves to 4, keeps hi&lt;/a&gt;y, finds the end tag at 2 and returns hi.
        /// </summary>
        string GetExtract(string text,string tagStart,string tagEnd)
        {
            int index=text.IndexOf(tagStart);
            if (index < 0) return text;
            index +=tagStart.Length;
            text = text.Substring(index);
            index = text.IndexOf(tagEnd);
            if (index < 0) return text;
            text = text.Substring(0, index);
            return text;
        }
        /// <summary>
        /// Posts to /translate on the current Settings.TranslateBaseAddress with a five-minute
        /// timeout. tokens keeps its 2000 default, and LoadTranslationAsync reads the result from
        /// the translated field.
        /// </summary>
        public async Task<TranslationTranslated> TranslateAsync(string plaintext, string src = "en", string dest = "bn")
        {
            TranslationRequest request = new TranslationRequest();
            request.plaintext = plaintext;
            request.src = src;
            request.dest = dest;
            ApiClient client = new ApiClient(OllamaModel.Settings.TranslateBaseAddress);
            return await client.PostAsync<TranslationTranslated>("/translate", request,5);
        }

        /// <summary>
        /// Sends exactly the request TranslateAsync sends, to the same endpoint with the same
        /// timeout.
        /// </summary>
        public async Task<TranslationTranslated> GeneratePainText(string plaintext, string src = "en", string dest = "bn")
        {
            TranslationRequest request = new TranslationRequest();
            request.plaintext = plaintext;
            request.src = src;
            request.dest = dest;
            ApiClient client = new ApiClient(OllamaModel.Settings.TranslateBaseAddress);
            return await client.PostAsync<TranslationTranslated>("/translate", request, 5);
        }
        /// <summary>
        /// Targets the /write endpoint of the translation service, with en as both source and
        /// destination and tokens replacing the 2000 default.
        /// </summary>
        public async Task<TranslationTranslated> GenerateTextByPromptTemplateAsync(string plaintext,int tokens)
        {
            TranslationRequest request = new TranslationRequest();
            request.plaintext = plaintext;
            request.src = "en";
            request.dest = "en";
            request.tokens = tokens;
            ApiClient client = new ApiClient(OllamaModel.Settings.TranslateBaseAddress);
            return await client.PostAsync<TranslationTranslated>("/write", request, 5);
        }

        /// <summary>
        /// Any non-empty /health body within three minutes counts as healthy. GetStringAsync
        /// already returns an empty string on errors and timeouts, so all of those give false.
        /// </summary>
        public async Task<bool> HealthCheckAsync()
        {
            try
            {
                this.ApiClient = new ApiClient(OllamaModel.Settings.TranslateBaseAddress);
                string result = await this.ApiClient.GetStringAsync("/health", 3);
                return !string.IsNullOrEmpty(result);
            }
            catch (Exception) 
            {
            }
            return false;

        }
        /// <summary>
        /// Each call returns a new client bound to the address in Settings at call time.
        /// </summary>
        public ApiClient GetOllamaClient()
        {
            ApiClient client=new ApiClient(OllamaModel.Settings.OllamBaseAddress);

            return client;
        }

        public ApiClient GetTranslationClient()
        {
            ApiClient client = new ApiClient(OllamaModel.Settings.TranslateBaseAddress);
            return client;
        }

        /// <summary>
        /// Raises OnTextCallProgress synchronously on the calling thread.
        /// </summary>
        public void OnCallProgress(TextArgument argument)
        {
            OnTextCallProgress?.Invoke(this, argument);
        }

        /// <summary>
        /// Passes the messages, options and cancellation token straight to the chat client bound at
        /// construction.
        /// </summary>
        public async Task<ChatResponse> CompleteAsync(IList<ChatMessage> chatMessages, ChatOptions options = null, CancellationToken cancellationToken = default)
        {
            return await this.chat.GetResponseAsync(chatMessages, options, cancellationToken);
        }
    }

    /// <summary>
    /// Both values must be absolute URIs, since callers build new Uri from them.
    /// </summary>
    public class OllamaSettings
    {
        public string OllamBaseAddress { get; set; } = "http://localhost:11434";
        public string TranslateBaseAddress { get; set; } = "http://localhost:11380";
        
    }
    /// <summary>
    /// Read with Newtonsoft, whose default name matching ignores case. A field absent from the
    /// reply stays null.
    /// </summary>
    public class TranslationTranslated
    {
        public string translated { get; set; } 
        public string generated { get; set; }
    }

    /// <summary>
    /// Sent through PostAsJsonAsync, which uses System.Text.Json web defaults with camelCase
    /// naming, so these lower-case names go out unchanged, e.g.
    /// {"plaintext":"...","src":"en","dest":"bn","tokens":2000}.
    /// </summary>
    public class TranslationRequest
    {
        public string plaintext { get; set; }
        public string src { get; set; }
        public string dest { get; set; }
        public int tokens { get; set; } = 2000;
    }

    /// <summary>
    /// Request body shape for Ollama's generate call. The lower-case property names are the wire
    /// field names, and stream is false so a single complete reply is expected.
    /// </summary>
    public class OllamaRequestModel
    {
        public string model { get; set; } 
        public string prompt { get; set; } 
        public bool raw { get; set; }=false;
        public bool stream { get; set; } = false;
        public Options options { get; set; } 
    }

    /// <summary>
    /// Value-type fields serialize even when never set, so zeros and falses are sent rather than
    /// omitted unless the serializer is told to skip defaults.
    /// </summary>
    public class Options
    {
        public int num_keep { get; set; }
        public int seed { get; set; }
        public int num_predict { get; set; }
        public int top_k { get; set; }
        public double top_p { get; set; }
        public double min_p { get; set; }
        public double tfs_z { get; set; }
        public double typical_p { get; set; }
        public int repeat_last_n { get; set; }
        public double temperature { get; set; }
        public double repeat_penalty { get; set; }
        public double presence_penalty { get; set; }
        public double frequency_penalty { get; set; }
        public int mirostat { get; set; }
        public double mirostat_tau {  get; set; }
        public double mirostat_eta { get; set; }
        public bool penalize_newline { get; set; }
        public List<string> stop { get; set; } 
        public bool numa {  get; set; }
        public int num_ctx { get; set; }
        public int num_batch { get; set; }
        public int num_gpu { get; set; }
        public int main_gpu {  get; set; }
        public bool low_vram { get; set; }
        public bool f16_kv {  get; set; }
        public bool vocab_only { get; set; }
        public bool use_mmap {  get; set; }
        public bool use_mlock {  get; set; }
        public int num_thread { get; set; }
    }

    /// <summary>
    /// Reply shape of a non-streamed generate call, where response holds the generated text and
    /// done marks the final reply.
    /// </summary>
    public class OllamaResponseModel
    {
        public string model {  get; set; }
        public DateTime created_at { get; set; }
        public string response { get; set; }
        public bool done { get; set; }

        public List<int> context { get; set; }
        public long total_duration { get; set; }
        public long load_duration { get; set; }
        public int prompt_evalCount { get; set; }
        public long prompt_evalDuration { get; set; }

        public int eval_count {  get; set; }

        public long eval_duration { get; set; }
        
    }
}
