/*
 * Sends JSON-over-HTTP requests to the service at BaseAddress, building a new HttpClient for each
 * call with a timeout given in minutes and resolving the endpoint against that address. PostAsync
 * serializes the model, writes the request and response bodies to debug output, and deserializes
 * the reply with Newtonsoft. PostGenericAsync returns the raw reply text instead. GetStringAsync
 * turns every failure into an empty string. A separate output buffer collects process output lines
 * and re-raises them through RunTaskInProgress, and GetLog exposes the accumulated text.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Dorrira.AI.Auto
{
    public class ApiClient
    {
        private CancellationToken token;

        public ApiClient(string baseAddress)
        {
            this.BaseAddress = baseAddress;
        }
        /// <summary>
        /// Starts null, and GetLog maps null to an empty string.
        /// </summary>
        private StringBuilder outputBuilder = null;
        
        /// <summary>
        /// The constructor always overwrites this default. Any value must parse as an absolute URI,
        /// because each request calls new Uri(BaseAddress), which throws UriFormatException
        /// otherwise.
        /// </summary>
        public string BaseAddress { get; set; } = "localhost";
        public int State { get; set; }

        public event EventHandler<DataReceivedEventArgs> RunTaskInProgress;

        /// <summary>
        /// Appends each line without a separator, then raises RunTaskInProgress with the whole
        /// buffer as sender, so subscribers get both the accumulated text and the newest line. A
        /// null Data value appends nothing.
        /// </summary>
        private void ProcessOutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            outputBuilder.Append(outLine.Data);
            this.RunTaskInProgress?.Invoke(outputBuilder, outLine);
        }

        public string GetLog()
        {
            if (this.outputBuilder != null)
            {
                return this.outputBuilder.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        public async Task<T> PostAsync<T>(string endpoint, object model,int timeOutInMinute=2)
        {
            HttpClient client = new HttpClient();
            client.Timeout = TimeSpan.FromMinutes(timeOutInMinute);
            client.BaseAddress = new Uri(this.BaseAddress);
            Debug.WriteLine("Raw Request: "+ JsonConvert.SerializeObject(model));
            var  response  =  await client.PostAsJsonAsync(endpoint, model);
            var   json   = await   response.Content.ReadAsStringAsync();
            Debug.WriteLine("Raw Response: " + json);
            // An empty or "null" body deserializes to default(T).
            T returnValue = JsonConvert.DeserializeObject<T>(json);
            return returnValue;
        }

        /// <summary>
        /// Uses the same request path as PostAsync but returns the reply body unparsed, leaving its
        /// shape to the caller.
        /// </summary>
        public async Task<string> PostGenericAsync(string endpoint, object model, int timeOutInMinute = 2)
        {
            HttpClient client = new HttpClient();
            client.Timeout = TimeSpan.FromMinutes(timeOutInMinute);
            client.BaseAddress = new Uri(this.BaseAddress);
            Debug.WriteLine("Raw Request: " + JsonConvert.SerializeObject(model));
            var response = await client.PostAsJsonAsync(endpoint, model);
            var json = await response.Content.ReadAsStringAsync();
            return json;
        }

        /// <summary>
        /// Any failure yields an empty string: a bad address, a timeout, or a non-success status,
        /// which HttpClient.GetStringAsync throws on. HealthCheckAsync reads that empty string as
        /// the service being absent.
        /// </summary>
        public async Task<string> GetStringAsync(string endpoint, int timeOutInMinute = 2)
        {
            try
            {
                HttpClient client = new HttpClient();
                client.Timeout = TimeSpan.FromMinutes(timeOutInMinute);
                client.BaseAddress = new Uri(this.BaseAddress);
                string response =  await client.GetStringAsync(endpoint);
                return response;
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }
    }
}
