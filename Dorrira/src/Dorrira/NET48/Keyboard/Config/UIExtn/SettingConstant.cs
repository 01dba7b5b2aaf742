/*
 * Defines setting-key names, grouped into nested static classes by area. Each field is initialized
 * with nameof of itself, so its value is its own identifier: Generative.NextWordCount holds
 * "NextWordCount" and Basic.PythonHome holds "PythonHome". Renaming a field therefore also changes
 * the key string it supplies.
 */
using XZen.Blogger.Models;

namespace Dorrira.NET48.Keyboard.Config.UIExtn
{
	public static class SettingConstant
	{
		
		public static class Basic
		{
			public static string DefaultFileLink = nameof(DefaultFileLink);
			public static string DorriraBackend = nameof(DorriraBackend);
			public static string ZaldaRoServiceUrl = nameof(ZaldaRoServiceUrl);
			public static string WordBackend = nameof(WordBackend);
			public static string PythonHome = nameof(PythonHome);
			public static string PythonDLL = nameof(PythonDLL);

		}
		public static class Keyboard
		{
			public static string ToggleKey = nameof(ToggleKey);
			public static string FileLogPath = nameof(FileLogPath);
		}
		public static class Generative
		{
			public static string WordProvider = nameof(WordProvider);
			public static string NextWordCount = nameof(NextWordCount);
			public static string TextGenerator = nameof(TextGenerator);
			public static string TotalWordsCount = nameof(TotalWordsCount);
			public static string KeyPressWaitMilli = nameof(KeyPressWaitMilli);
			public static string AIEnabled= nameof(AIEnabled);
			public static string TestEnabled = nameof(TestEnabled);
		}
		public static class WordManager
		{
			public static string CorpusLocation = nameof(CorpusLocation);
			public static string Workspace = nameof(Workspace);

		}
		/// <summary>
		/// These keys follow the same nameof rule as the other groups, so ClientSecret is simply
		/// the string "ClientSecret" and holds no secret value itself.
		/// </summary>
		public static class MaskedProperty
		{
			public static string ClientId = nameof(ClientId);
			public static string ClientSecret = nameof(ClientSecret);
			public static string DefaultCodeLevelSecret = nameof(DefaultCodeLevelSecret);
		}
	}
}
