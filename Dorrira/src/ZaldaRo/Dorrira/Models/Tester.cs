/*
 * Runs a one-off spell check in code. It trains a Hindi spell checker on the keys of the manager's
 * AkadamyWordDictionary, checks one fixed word, and prints either that the word is correct or the
 * suggested corrections. Tester holds no state.
 */
using ZaldaRo.ML.Data;
using System;
using System.Linq;
using XZen.Core.Diagnostic;

namespace ZaldaRo.Dorrira.Models
{
	class Tester
	{
		public Tester()
		{
		}
	}

	class SpellCheckerConsoleInterface2
	{
		internal void startConsole(WordManager manager)
		{
			TweakedPeterNorvigSpellChecker checker = new TweakedPeterNorvigSpellChecker(ZaldaRo.ML.Data.Utils.Language.Hindi);

			checker.CurrentLang = ZaldaRo.ML.Data.Utils.Language.Hindi;
			checker.trainFromWordListWordManager(ZaldaRo.ML.Data.Utils.Language.Hindi, manager.AkadamyWordDictionary.Keys.ToList());
			String word = "প্রকাসিত";
			bool isCorrectWord;
			var predictedlst = checker.correct(word, out isCorrectWord);
			if (isCorrectWord)
			{
				XZen.Core.Diagnostic.Console.WriteLine("Word is Correct!");
			}
			else
			{
				XZen.Core.Diagnostic.Console.WriteLine("Correct word: " + TweakedPeterNorvigSpellChecker.wordListToString(predictedlst));
			}
		}
	}
}
