// Stand-in for the AI services that the program talks to: the Ollama server (/api/tags, /api/version,
// /api/chat in its non-streaming shape) and the translate service (/health, /translate, /write).
// It runs no model: every answer is built from the words of the request.
// Usage: dotnet AIServiceStandIn.dll [port] [model,model...]   (port 11434 and model phi3.5 by default)
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

string port = args.Length > 0 ? args[0] : "11434";
string[] models = (args.Length > 1 ? args[1] : "phi3.5").Split(',');

var app = WebApplication.Create();
app.Urls.Add($"http://127.0.0.1:{port}");

app.MapGet("/api/tags", () => new { models = models.Select(m => new { name = m, model = m }) });
app.MapGet("/api/version", () => new { version = "0.0.0-standin" });
app.MapGet("/health", () => new { status = "ok" });

app.MapPost("/api/chat", async (HttpRequest request) =>
{
    var body = JsonNode.Parse(await new System.IO.StreamReader(request.Body).ReadToEndAsync());
    string prompt = body["messages"]?.AsArray().LastOrDefault()?["content"]?.ToString() ?? "";
    int limit = (int?)body["options"]?["num_predict"] ?? 200;
    string content = prompt.Contains("book_title") ? Outline(prompt) : Compose(prompt, limit);
    return Results.Json(new
    {
        model = body["model"]?.ToString(),
        created_at = DateTime.UtcNow,
        message = new { role = "assistant", content },
        done = true,
        done_reason = "stop"
    });
});

app.MapPost("/translate", async (HttpRequest request) =>
{
    var body = JsonNode.Parse(await new System.IO.StreamReader(request.Body).ReadToEndAsync());
    string text = body["plaintext"]?.ToString() ?? "";
    return new { translated = $"[{body["dest"]}] {text}", generated = "" };
});

app.MapPost("/write", async (HttpRequest request) =>
{
    var body = JsonNode.Parse(await new System.IO.StreamReader(request.Body).ReadToEndAsync());
    return new { translated = "", generated = Compose(body["plaintext"]?.ToString() ?? "", (int?)body["tokens"] ?? 200) };
});

app.Run();

// The prompt's own words, in sentences of eight, up to the token limit (at most 120 words).
static string Compose(string prompt, int limit)
{
    var words = Words(prompt);
    if (words.Length == 0) return "";
    int count = Math.Min(Math.Max(limit, 1), 120);
    var picked = Enumerable.Range(0, count).Select(i => words[i % words.Length]).ToArray();
    return string.Join(" ", picked.Chunk(8).Select(s => string.Join(" ", s) + "."));
}

// A book outline: the title from the first words of the prompt, a chapter for each further word.
static string Outline(string prompt)
{
    var words = Words(prompt);
    var chapters = new JsonArray();
    foreach (var word in words.Skip(3).Take(3))
        chapters.Add(new JsonObject { ["title"] = $"{word}: {string.Join(" ", words.Take(2))}", ["summary"] = Compose(word + " " + prompt, 12) });
    return new JsonObject { ["book_title"] = string.Join(" ", words.Take(3)), ["chapters"] = chapters }.ToJsonString();
}

static string[] Words(string text) =>
    Regex.Matches(text, @"[\p{L}\p{M}\p{N}]+").Select(m => m.Value).Distinct().ToArray();
