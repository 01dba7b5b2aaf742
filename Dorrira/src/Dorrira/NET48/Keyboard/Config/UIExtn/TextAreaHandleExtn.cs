using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using XZen.Core.Data;
using Markdig;

namespace Dorrira.NET48.Keyboard.Config.UIExtn
{
    /// <summary>
    /// Extension Class of Text Area 
    /// </summary>
    public static class TextAreaHandleExtn
    {
        /// <summary>
        /// Get Currently Typed Word
        /// </summary>
        /// <param name="notepad">Rich Textbox Under Cousiderattion</param>
        /// <returns>Text</returns>
        public static string GetCurrentWord(this RichTextBox notepad)
        {
            TextRange tr = GetCurrentTextRange(notepad);
            string phrase = tr.Text;
            return phrase;
        }
        /// <summary>
        /// Get Caret Position of Text Area
        /// </summary>
        /// <param name="txtNotepad">Text Area Control</param>
        /// <returns>String</returns>
        public static string ToPosition(this RichTextBox txtNotepad)
        {
            string position = txtNotepad.Document.ContentStart.GetOffsetToPosition(txtNotepad.CaretPosition).ToString();
            return position;
        }
        /// <summary>
        /// Get Text from Text Area
        /// </summary>
        /// <param name="notepad">Text Area</param>
        /// <returns>String</returns>
        public static string GetText(this RichTextBox notepad)
        {
            TextRange range = new TextRange(notepad.Document.ContentStart, notepad.Document.ContentEnd);
            return range.Text;
        }

        /// <summary>
        /// Text from current position.
        /// </summary>
        /// <param name="notepad">TextBox component</param>
        /// <returns>string to first ending char limit from current position in backword direction, e.g. ";,।"</returns>
        public static string GetPreviousContext(this RichTextBox notepad)
        {
            try
            {
                TextPointer point = notepad.CaretPosition;
                TextPointer point2 = notepad.CaretPosition;
                string textBefore = point.GetTextInRun(LogicalDirection.Backward);
                string textAfter = point.GetTextInRun(LogicalDirection.Forward);
                int offset = 0, offset2 = 0;
                for (int i = 0; i < textAfter.Length; i++)
                    if (!char.IsWhiteSpace(textAfter[i]))
                        offset2++;
                    else
                        break;
                point2 = point2.GetPositionAtOffset(offset2);
                int numOfChars = 0;

                for (int i = textBefore.Length - 1; i >= 0; i--)
                {
                    char currentChar = textBefore[i];
                    bool isPunctuation = false;
                    if (char.IsWhiteSpace(currentChar) ||
                        "|,.;:-+()%".Contains(currentChar))
                    {
                        numOfChars++;
                        isPunctuation = true;
                    }
                    if (numOfChars > 5)
                    {
                        if (offset > 0 && !isPunctuation)
                        {
                            offset--;
                        }
                        break;
                    }
                    if (";,।".Contains(currentChar))
                    {
                        if (offset > 0)
                        {
                            offset--;
                        }
                        break;
                    }
                    offset++;
                }

                TextPointer point1 = point.GetPositionAtOffset(-offset);

                TextRange tr = new TextRange(point1, point2);

                return tr.Text.Trim();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Text from Previous Line
        /// </summary>
        /// <param name="notepad">Rich Textbox Under Cousiderattion</param>
        /// <param name="direction">Previous/Next Line</param>
        /// <returns>Textrange</returns>
        public static TextRange GetLineContext(this RichTextBox notepad, bool direction = true)
        {
            var point = notepad.CaretPosition;
            var start = point.GetLineStartPosition(-1)?.GetInsertionPosition(LogicalDirection.Backward) ?? notepad.Document.ContentStart;
            var end = point.GetLineStartPosition(1)?.GetInsertionPosition(LogicalDirection.Forward) ?? notepad.Document.ContentEnd;
            if (direction)
            {
                var range = new TextRange(start, start);
                return range;
            }
            else
            {
                var range = new TextRange(end, end);
                return range;
            }
        }
        /// <summary>
        /// Add a New Line
        /// </summary>
        /// <param name="txtNotepad">Rich Textbox Under Cousiderattion</param>
        /// <param name="phrase">Phrase</param>
        /// <returns>Inserted Phrase</returns>
        public static string AddNewLine(this RichTextBox txtNotepad, string phrase)
        {
            var range = GetLineContext(txtNotepad, false);
            txtNotepad.Dispatcher.BeginInvoke(() =>
            {
                range.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(Colors.Blue));
                range.Select(range.Start, range.End);
                range.Text = phrase + Environment.NewLine;
            }, []);
            return phrase;
        }

        public static string AppendLine(this RichTextBox txtNotepad, string phrase)
        {
            txtNotepad.AppendTextThreadSafe(Environment.NewLine + phrase);
            return phrase;
        }
        /// <summary>
        /// Append Text
        /// </summary>
        /// <param name="textBox">Rich Textbox Under Cousiderattion</param>
        /// <param name="text">Text</param>
        public static void AppendTextThreadSafe(this RichTextBox textBox, string text)
        {
            textBox.Dispatcher.BeginInvoke(() => { textBox.AppendText(text ?? ""); }, []);
        }
        /// <summary>
        /// Set Text
        /// </summary>
        /// <param name="textBox">Textbox Under Cousiderattion</param>
        /// <param name="text">Text</param>
        public static void AppendTextThreadSafe(this TextBox textBox, string text)
        {
            textBox.Dispatcher.BeginInvoke(() => { textBox.Text = text ?? ""; }, []);
        }
        /// <summary>
        /// Position after or before the current word.
        /// </summary>
        /// <param name="notepad">Rich Textbox Under Cousiderattion</param>
        /// <param name="direction">After/Before The Current Word</param>
        /// <returns>TextRange</returns>
        public static TextRange GetNextContext(this RichTextBox notepad, bool direction = true)
        {
            TextPointer point = notepad.CaretPosition;
            TextPointer point2 = notepad.CaretPosition;
            string textBefore = point.GetTextInRun(LogicalDirection.Backward);
            string textAfter = point.GetTextInRun(LogicalDirection.Forward);

            int offset = 0, offset2 = 0;

            for (int i = textBefore.Length - 1; i >= 0; i--)
                if (!char.IsWhiteSpace(textBefore[i]))
                    offset++;
                else
                    break;

            for (int i = 0; i < textAfter.Length; i++)
                if (!char.IsWhiteSpace(textAfter[i]))
                    offset2++;
                else
                    break;

            point = point.GetPositionAtOffset(-offset);
            point2 = point2.GetPositionAtOffset(offset2);
            if (direction)
            {
                var range = new TextRange(point2, point2);
                return range;
            }
            else
            {
                var range = new TextRange(point, point);
                return range;
            }
        }
        /// <summary>
        /// Get The Currently Typed Line
        /// </summary>
        /// <param name="notepad">Rich Textbox Under Cousiderattion</param>
        /// <returns>String</returns>
        public static string GetCurrentLine(this RichTextBox notepad)
        {
            TextPointer point = notepad.CaretPosition;
            return point.GetTextInRun(LogicalDirection.Backward) + point.GetTextInRun(LogicalDirection.Forward);
        }
        /// <summary>
        /// Returns the currently typed word in the rich text area.
        /// </summary>
        /// <param name="notepad">Rich Textbox Under Cousiderattion</param>
        /// <returns>Text Range</returns>
        public static TextRange GetCurrentTextRange(this RichTextBox notepad)
        {
            TextPointer point = notepad.CaretPosition;
            TextPointer point2 = notepad.CaretPosition;
            string textBefore = point.GetTextInRun(LogicalDirection.Backward);
            string textAfter = point.GetTextInRun(LogicalDirection.Forward);

            int offset = 0, offset2 = 0;

            for (int i = textBefore.Length - 1; i >= 0; i--)
                if (!char.IsWhiteSpace(textBefore[i]))
                    offset++;
                else
                    break;

            for (int i = 0; i < textAfter.Length; i++)
                if (!char.IsWhiteSpace(textAfter[i]))
                    offset2++;
                else
                    break;

            point = point.GetPositionAtOffset(-offset);
            point2 = point2.GetPositionAtOffset(offset2);

            TextRange tr = new TextRange(point, point2);
            return tr;
        }
        /// <summary>
        /// replaces the given range with the provided phrase.
        /// </summary>
        /// <param name="notepad">Rich Textbox Under Cousiderattion</param>
        /// <param name="range">Range To Replace</param>
        /// <param name="phrase">Phrase</param>
        /// <returns>Phrase</returns>
        public static string ReplaceWord(this RichTextBox notepad, TextRange range, string phrase)
        {
            range.Select(range.Start, range.End);
            if (string.IsNullOrEmpty(range.Text))
            {
                return string.Empty;
            }
            else
            {
                range.Text = phrase;
                return phrase;
            }
        }
        /// <summary>
        /// Replace Currnet Word With Suggested Word 
        /// </summary>
        /// <param name="notepad">Change The Current Word With Suggested Phrase</param>
        /// <param name="phrase">Phrase</param>
        /// <returns>Phrase</returns>
        public static string GetCurrentWordWithSuggested(this RichTextBox notepad, string phrase)
        {
            TextRange tr = GetCurrentTextRange(notepad);
            tr.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(Colors.Blue));
            tr.Select(tr.Start, tr.End);
            if (string.IsNullOrEmpty(tr.Text))
            {
                return string.Empty;
            }
            else
            {
                tr.Text = phrase;
                return phrase;
            }
        }

        /// <summary>
        /// Insert Suggested Word Infront Of Next Word
        /// </summary>
        /// <param name="notepad">Rich Textbox Under Cousiderattion</param>
        /// <param name="phrase">Phrase</param>
        /// <param name="forward">True/False</param>
        /// <returns>Phrase</returns>
        public static string InsertNextWordWithSuggested(this RichTextBox notepad, string phrase, bool forward)
        {
            TextRange tr = GetNextContext(notepad, true);
            tr.ApplyPropertyValue(TextElement.ForegroundProperty, new SolidColorBrush(Colors.Blue));
            tr.Select(tr.Start, tr.End);
            if (forward)
            {
                tr.Text = " " + phrase;
            }
            else
            {
                tr.Text = phrase + " ";
            }
            return phrase;
        }

        /// <summary>
        /// Fill Text Area With Welcome Text
        /// </summary>
        /// <param name="notepad">Rich Textbox Under Cousiderattion</param>
        /// <returns>Rich Textbox</returns>
        public static object InitWithText(this RichTextBox notepad)
        {
            Paragraph title = new Paragraph() { FontSize = 36d };
            title.Inlines.Add(new Run("সুস্বাগতম"));
            Paragraph greeting = new Paragraph() { FontStyle = FontStyles.Italic };
            greeting.Inlines.Add(new Run("লিপিকা 0.5.0 আপনাদের স্বাগতম জানাচ্ছে । ব্যবহার করে দেখার জন্য ধন্যবাদ । -অমিত সেন । "));
            Paragraph body = new Paragraph();
            body.Inlines.Add(new Run("বাঁশির বাণী চিরদিনের বাণী--শিবের জটা থেকে গঙ্গার ধারা, প্রতি দিনের মাটির বুক বেয়ে চলেছে; অমরাবতীর শিশু নেমে এল মর্ত্যের ধূলি দিয়ে স্বর্গ-স্বর্গ খেলতে ।"));
            body.Inlines.Add(new Run("পথের ধারে দাঁড়িয়ে বাঁশি শুনি আর মন যে কেমন করে বুঝতে পারি নে। সেই ব্যথাকে চেনা সুখদুঃখের সঙ্গে মেলাতে যাই, মেলে না। দেখি, চেনা হাসির চেয়ে সে উজ্জ্বল, চেনা চোখের জলের চেয়ে সে গভীর।"));
            body.Inlines.Add(new Run("আর, মনে হতে থাকে, চেনাটা সত্য নয়, অচেনাই সত্য। মন এমন সৃষ্টিছাড়া ভাব ভাবে কী করে। কথায় তার কোনো জবাব নেই।"));
            body.Inlines.Add(new Run("আজ ভোরবেলাতেই উঠে শুনি, বিয়েবাড়িতে বাঁশি বাজছে।"));
            body.Inlines.Add(new Run("বিয়ের এই প্রথম দিনের সুরের সঙ্গে প্রতি দিনের সুরের মিল কোথায়। গোপন অতৃপ্তি, গভীর নৈরাশ্য; অবহেলা, অপমান, অবসাদ; তুচ্ছ কামনার কার্পণ্য, কুশ্রী নীরসতার কলহ,ক্ষমাহীন ক্ষুদ্রতার সংঘাত, অভ্যস্ত জীবনযাত্রার ধূলিলিপ্ত দারিদ্র্য--বাঁশির দৈববাণীতে এসব বার্তার আভাস কোথায়।"));
            body.Inlines.Add(new Run("গানের সুর সংসারের উপর থেকে এই-সমস্ত চেনা কথার পর্দা এক টানে ছিঁড়ে ফেলে দিলে। চিরদিনকার বর-কনের শুভদৃষ্টি হচ্ছে কোন্\u200C রক্তাংশুকের সলজ্জ অবগুণ্ঠনতলে, তাই তার তানে তানে প্রকাশ হয়ে পড়ল।"));
            body.Inlines.Add(new Run("যখন সেখানকার মালাবদলের গান বাঁশিতে বেজে উঠল তখন এখানকার এই কনেটির দিকে চেয়ে দেখলেম; তার গলায় সোনার হার, তার পায়ে দুগাছি মল, সে যেন কান্নার সরোবরে আনন্দের পদ্মটির উপরে দাঁড়িয়ে।"));
            body.Inlines.Add(new Run("সুরের ভিতর দিয়ে তাকে সংসারের মানুষ ব'লে আর চেনা গেল না। সেই চেনা ঘরের মেয়ে অচিন ঘরের বউ হয়ে দেখা দিলে।"));
            body.Inlines.Add(new Run("বাঁশি বলে, এই কথাই সত্য।"));
            notepad.Document.Blocks.Add(title);
            notepad.Document.Blocks.Add(greeting);
            notepad.Document.Blocks.Add(body);
            return notepad;
        }

        /// <summary>
        /// Fill Combo Box Wit Value
        /// </summary>
        /// <typeparam name="T">Generics</typeparam>
        /// <param name="comboBox">ComboBox CSmponent</param>
        /// <param name="start">Start</param>
        /// <param name="value">Value</param>
        public static void FillComboBox<T>(ComboBox comboBox, T start, string value)
        {
            Dictionary<int, string> taskTypes = start.ToDictionary();
            comboBox.Items.Clear();
            foreach (string tp in taskTypes.Values)
            {
                comboBox.Items.Add(tp);
            }
            comboBox.SelectedValue = value;
        }

        /// <summary>
        /// Convert Markdown to Flow Document
        /// </summary>
        /// <param name="markdownText">Markdown String</param>
        /// <returns>FlowDocument</returns>
        public static FlowDocument ConvertMarkdownToFlowDocument(this string markdownText)
        {
            // Convert Markdown to its text, without the markup
            var text = Markdig.Markdown.ToPlainText(markdownText);

            // Create a FlowDocument holding the text
            var flowDocument = new FlowDocument();
            var paragraph = new Paragraph();

            // Add the text as a Run to the Paragraph
            paragraph.Inlines.Add(new Run(text));
            flowDocument.Blocks.Add(paragraph);
            return flowDocument;
        }

        public static string AddText(this RichTextBox richBox, string text)
        {
            richBox.Document.Blocks.Clear();
            richBox.AppendText(text);
            return text;
        }
    }
}
