/*
 * Keeps a text copy of what has been typed: the line being built and every finished line before
 * it. Text, spaces and printable characters are appended to the current line, and backspaces trim
 * its last character. ConsumeNewline moves the current line into the finished history and returns
 * that history as a list of lines.
 */
using ZaldaRo.WindowsKeyMapper.Interfaces;
using ZaldaRo.WindowsKeyMapper.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ZaldaRo.WindowsKeyMapper.Translator
{
    public class StringBuilderConsumer : IVirtualKeyConsumer
    {
        private StringBuilder lines = new StringBuilder();
        private StringBuilder currentLine = new StringBuilder();

        public string GetLine()
        {
            return currentLine.ToString();
        }

        public List<string> ConsumeNewline()
        {
            lines.AppendLine(GetLine());
            currentLine.Clear();
            // Each stored line ends with a newline, so the split always ends with an empty entry.
            // For example, "ab" then "cd" gives ["ab", "cd", ""].
            return lines.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None).ToList();
        }

        public event EventHandler<string> OutputChanged;

        public bool ConsumeText(string englishText, uint f6Window = 0)
        {
            // Text is appended as given; the window handle is ignored.
            currentLine.Append(englishText);

            return true;
        }

        public bool ConsumeTranslatedKey(TranslatedKey buffer)
        {
            foreach (var key in buffer.TranslatedKeyStrokes)
            {
                if (key.IsSuccess())
                {
                    if (key.IsPrintable())
                    {
                        currentLine.Append(key.Akshar.ToCharacter());
                    }
                }
                else
                {
                    if (key.KeyCode == Keys.Back)
                    {
                        XZen.Core.Diagnostic.Console.WriteLine("ConsumeBack:" + currentLine.ToString());
                        this.ConsumeBack();
                    }
                }
            }

            return true;
        }

        public bool ConsumeBack()
        {
            if(currentLine.Length > 0)
            {
                // Shortening the length trims one character in place. On an empty line nothing
                // changes and false is returned.
                currentLine.Length--;
                return true;
            }
            return false;
        }

        public bool ConsumeCharacter(CharacterModel word, TranslatedKey buffer = null)
        {
            if (word.IsSuccess())
            {
                if (word.IsPrintable())
                {
                    currentLine.Append(word.Akshar.ToCharacter());
                }
                else if (word.KeyCode == Keys.Space)
                {
                    currentLine.Append(word.Akshar.ToCharacter());
                }
                else
                {
                    // Successful keystrokes that are neither printable nor a space are ignored,
                    // unless they are a backspace or bracket-space, which delete one character.
                    if (word.KeyCode == Keys.Back || word.IsBrcketSpace())
                    {
                        this.ConsumeBack();
                    }
                }
            }
            else
            {
                if (word.KeyCode == Keys.Back)
                {
                    this.ConsumeBack();
                }
            }
            return true;
        }

        public async Task<bool> ConsumeTextAsync(string englishWords, uint f6Window)
        {

            // The text is appended before the one-millisecond delay, so it is already in the line
            // when the await yields.
            currentLine.Append(englishWords);
            await Task.Delay(1);
            return true;
        }
    }
}
