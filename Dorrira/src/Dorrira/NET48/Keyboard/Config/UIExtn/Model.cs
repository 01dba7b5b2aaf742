/*
 * Provides typed read and write helpers over a ConfigOption's plain Settings store and its encoded
 * Masked store, plus a bindable model for the typing screen. All store access goes through four
 * generic members: GetString, GetMasked, SetString and SetMasked. Every named getter and setter
 * passes a fixed SettingConstant key through one of these, and the numeric readers parse the
 * stored text. MainModel holds text, document, login and selection state along with four word
 * lists. It raises PropertyChanged on each real change so that WPF bindings refresh.
 */
using ZaldaRo.Word.Config;
using System.ComponentModel;
using System.Windows.Documents;
using XZen.Core.Data;

namespace Dorrira.NET48.Keyboard.Config.UIExtn
{
    /// <summary>
    /// Every member is an extension on ConfigOption, so callers write option.GetPythonHome() and
    /// similar. The named members differ only in which SettingConstant key they use and whether
    /// they go to the plain store or the masked store.
    /// </summary>
    public static class ConfigurationExtension
    {
        #region ConfigOPtion
        /// <summary>
        /// An absent key yields string.Empty rather than null, so callers can test the result with
        /// string.IsNullOrEmpty, as Keyboard_GetToggleKeyArray does.
        /// </summary>
        public static string GetString(this ConfigOption option, string key)
        {
            if (option.Settings.Contains(key))
            {
                return option.Settings.GetName(key).Text();
            }
            return string.Empty;
        }
        /// <summary>
        /// Reads only the separate Masked store and passes the stored text through
        /// ConfigOption.Decode, so the value comes back in the form given to SetMasked. An absent
        /// key returns an empty string without calling Decode.
        /// </summary>
        public static string GetMasked(this ConfigOption option, string key)
        {
            if (option.Masked.Contains(key))
            {
                string value = option.Masked.GetName(key).Text();
                return ZaldaRo.Word.Config.ConfigOption.Decode(value);
            }
            return string.Empty;
        }
        /// <summary>
        /// Adds value under key in Settings and returns the Text of the resulting KeyName. The
        /// parameter is an object so that the int setters below can pass numbers, which the numeric
        /// getters later read back by parsing text.
        /// </summary>
        public static string SetString(this ConfigOption option, string key, object value)
        {
            return option.Settings.Add(key, value).Text();
        }
        /// <summary>
        /// A null value becomes an empty string before ConfigOption.Encode, so null is stored as
        /// the encoding of an empty string. The returned text comes from the entry that holds the
        /// encoded value, not from the plain input.
        /// </summary>
        public static string SetMasked(this ConfigOption option, string key, object value)
        {
            string str = value == null ? string.Empty : value.ToString();
            KeyName kn = option.Masked.Add(key, ZaldaRo.Word.Config.ConfigOption.Encode(str));
            return kn.Text();
        }
        /// <summary>
        /// A missing key and unparsable text both give false. bool.TryParse accepts only True or
        /// False, in any letter case and ignoring surrounding whitespace, so "1" or "yes" also read
        /// as false.
        /// </summary>
        public static bool GetBoolean(this ConfigOption option, string key)
        {
            if (option.Settings.Contains(key))
            {
                string str = option.Settings.GetName(key).Text();
                bool isBool = false;
                bool.TryParse(str, out isBool);
                return isBool;
            }
            return false;
        }
        public static int GetInt(this ConfigOption option, string key)
        {
            if (option.Settings.Contains(key))
            {
                string str = option.Settings.GetName(key).Text();
                // TryParse overwrites the int.MinValue seed and writes 0 on failure. So stored
                // text "abc" returns 0, and only a missing key returns int.MinValue.
                int value = int.MinValue;
                int.TryParse(str, out value);
                return value;
            }
            return int.MinValue;
        }
        public static double GetDouble(this ConfigOption option, string key)
        {
            if (option.Settings.Contains(key))
            {
                string str = option.Settings.GetName(key).Text();
                // As with GetInt, text that fails to parse returns 0, not double.MinValue. Parsing
                // uses the current culture's number format, so the decimal separator is the one
                // that culture expects.
                double value = double.MinValue;
                double.TryParse(str, out value);
                return value;
            }
            return double.MinValue;
        }
        /// <summary>
        /// The Basic accessors each map one SettingConstant.Basic key to the plain store; the
        /// getters return empty text when nothing is set.
        /// </summary>
        public static string GetDefaultFileLink(this ConfigOption option)
        {
            return option.GetString(SettingConstant.Basic.DefaultFileLink);
        }
        public static string GetDorriraBackend(this ConfigOption option)
        {
            return option.GetString(SettingConstant.Basic.DorriraBackend);
        }
        public static string GetZaldaRoServiceUrl(this ConfigOption option)
        {
            return option.GetString(SettingConstant.Basic.ZaldaRoServiceUrl);
        }
        public static string GetWordBackend(this ConfigOption option)
        {
            return option.GetString(SettingConstant.Basic.WordBackend);
        }
        public static string GetPythonHome(this ConfigOption option)
        {
            return option.GetString(SettingConstant.Basic.PythonHome);
        }
        public static string GetPythonDLL(this ConfigOption option)
        {
            return option.GetString(SettingConstant.Basic.PythonDLL);
        }
        /// <summary>
        /// Each Basic setter stores the string as given and returns the stored entry's text.
        /// </summary>
        public static string SetDefaultFileLink(this ConfigOption option, string value)
        {
            return option.SetString(SettingConstant.Basic.DefaultFileLink, value);
        }
        public static string SetDorriraBackend(this ConfigOption option, string value)
        {
            return option.SetString(SettingConstant.Basic.DorriraBackend, value);
        }
        public static string SetZaldaRoServiceUrl(this ConfigOption option, string value)
        {
            return option.SetString(SettingConstant.Basic.ZaldaRoServiceUrl, value);
        }
        public static string SetWordBackend(this ConfigOption option, string value)
        {
            return option.SetString(SettingConstant.Basic.WordBackend, value);
        }
        public static string SetPythonHome(this ConfigOption option, string value)
        {
            return option.SetString(SettingConstant.Basic.PythonHome, value);
        }
        public static string SetPythonDLL(this ConfigOption option, string value)
        {
            return option.SetString(SettingConstant.Basic.PythonDLL, value);
        }

        /// <summary>
        /// Corpus location and workspace use SettingConstant.WordManager keys in the plain store,
        /// paired one getter with one setter.
        /// </summary>
        public static string WordManager_GetCorpusLocation(this ConfigOption option)
        {
            return option.GetString(SettingConstant.WordManager.CorpusLocation);
        }
        public static string WordManager_SetCorpusLocation(this ConfigOption option, string value)
        {
            return option.SetString(SettingConstant.WordManager.CorpusLocation, value);
        }
        public static string WordManager_GetWorkspace(this ConfigOption option)
        {
            return option.GetString(SettingConstant.WordManager.Workspace);
        }
        public static string WordManager_SetWorkspace(this ConfigOption option, string value)
        {
            return option.SetString(SettingConstant.WordManager.Workspace, value);
        }

        /// <summary>
        /// Client id and secret go through the masked store, so they are saved encoded and read
        /// back decoded. GetString looks only in Settings and would not find them there.
        /// </summary>
        public static string MaskedProperty_GetClientId(this ConfigOption option)
        {
            return option.GetMasked(SettingConstant.MaskedProperty.ClientId);
        }
        public static string MaskedProperty_GetClientSecret(this ConfigOption option)
        {
            return option.GetMasked(SettingConstant.MaskedProperty.ClientSecret);
        }
        public static string MaskedProperty_SetClientId(this ConfigOption option, string value)
        {
            return option.SetMasked(SettingConstant.MaskedProperty.ClientId, value);
        }
        public static string MaskedProperty_SetClientSecret(this ConfigOption option, string value)
        {
            return option.SetMasked(SettingConstant.MaskedProperty.ClientSecret, value);
        }

        /// <summary>
        /// This key uses the same masked path, so it must be written with the setter below for this
        /// getter to decode it.
        /// </summary>
        public static string MaskedProperty_GetDefaultCodeLevelSecret(this ConfigOption option)
        {
            return option.GetMasked(SettingConstant.MaskedProperty.DefaultCodeLevelSecret);
        }
        public static string MaskedProperty_SetDefaultCodeLevelSecret(this ConfigOption option, string value)
        {
            return option.SetMasked(SettingConstant.MaskedProperty.DefaultCodeLevelSecret, value);
        }

        /// <summary>
        /// The log path is plain text in Settings, returned as stored.
        /// </summary>
        public static string Keyboard_GetLogPath(this ConfigOption option)
        {
            return option.GetString(SettingConstant.Keyboard.FileLogPath);
        }
        public static string Keyboard_SetLogPath(this ConfigOption option, string value)
        {
            return option.SetString(SettingConstant.Keyboard.FileLogPath, value);
        }
        /// <summary>
        /// Returns the raw "key|shift|alt" text; Keyboard_GetToggleKeyArray parses the same entry.
        /// </summary>
        public static string Keyboard_GetToggleKey(this ConfigOption option)
        {
            return option.GetString(SettingConstant.Keyboard.ToggleKey);
        }
        public static string Keyboard_SetToggleKey(this ConfigOption option, string value)
        {
            return option.SetString(SettingConstant.Keyboard.ToggleKey, value);
        }
        /// <summary>
        /// Splits the stored toggle key on '|' into a key code, a shift flag and an alt flag,
        /// converted with ToInt and ToBool, and returns them in that order. It expects the
        /// three-field form written by Keyboard_SetToggleKey, for example "117|True|False" splits
        /// into "117", "True" and "False".
        /// </summary>
        public static object[] Keyboard_GetToggleKeyArray(this ConfigOption option)
        {
            string str = option.GetString(SettingConstant.Keyboard.ToggleKey);
            if (string.IsNullOrEmpty(str))
            {
                // When nothing is stored, the array holds 117 with shift and alt both false.
                return new object[] { 117, false, false };
            }

            string[] kvs = str.Split('|');
            return new object[] { kvs[0].ToInt(), kvs[1].ToBool(), kvs[2].ToBool() };
        }
        /// <summary>
        /// Formats the three parts in the order the array getter reads them back, and string.Format
        /// writes the flags as True or False. For example, key 117 with shift and without alt gives
        /// "117|True|False". The string overload above stores text exactly as given, so anything it
        /// writes must keep this form.
        /// </summary>
        public static string Keyboard_SetToggleKey(this ConfigOption option, int key, bool shift, bool alt)
        {
            string value = string.Format("{0}|{1}|{2}", key, shift, alt);
            return option.SetString(SettingConstant.Keyboard.ToggleKey, value);
        }

        /// <summary>
        /// Word provider and text generator names are plain strings under
        /// SettingConstant.Generative keys.
        /// </summary>
        public static string Generative_GetWordProvider(this ConfigOption option)
        {
            return option.GetString(SettingConstant.Generative.WordProvider);
        }
        public static string Generative_SetWordProvider(this ConfigOption option, string value)
        {
            return option.SetString(SettingConstant.Generative.WordProvider, value);
        }
        public static string Generative_GetTextGenerator(this ConfigOption option)
        {
            return option.GetString(SettingConstant.Generative.TextGenerator);
        }
        public static string Generative_SetTextGenerator(this ConfigOption option, string value)
        {
            return option.SetString(SettingConstant.Generative.TextGenerator, value);
        }
        /// <summary>
        /// Counts and wait times are read as doubles and cast to int, which truncates toward zero,
        /// so a stored "5.9" gives 5.
        /// </summary>
        public static int Generative_GetNextWordCount(this ConfigOption option)
        {
            return (int)option.GetDouble(SettingConstant.Generative.NextWordCount);
        }
        public static int Generative_GetKeyPressWaitMilli(this ConfigOption option)
        {
            return (int)option.GetDouble(SettingConstant.Generative.KeyPressWaitMilli);
        }
        public static int Generative_GetTotalWordsCount(this ConfigOption option)
        {
            return (int)option.GetDouble(SettingConstant.Generative.TotalWordsCount);
        }
        /// <summary>
        /// The int is boxed and handed to SetString, which stores its text; the matching getter
        /// parses it back as a double.
        /// </summary>
        public static string Generative_SetNextWordCount(this ConfigOption option, int value)
        {
            return option.SetString(SettingConstant.Generative.NextWordCount, value);
        }
        /// <summary>
        /// Writes the KeyPressWaitMilli key that Generative_GetKeyPressWaitMilli reads.
        /// </summary>
        public static string Generative_SetPressWaitMilli(this ConfigOption option, int value)
        {
            return option.SetString(SettingConstant.Generative.KeyPressWaitMilli, value);
        }
        public static string Generative_SetTotalWordsCount(this ConfigOption option, int value)
        {
            return option.SetString(SettingConstant.Generative.TotalWordsCount, value);
        }
        #endregion ConfigOPtion
    }

    /// <summary>
    /// Every setter compares before assigning and raises PropertyChanged with its own name only
    /// when the value differs. Setting the same value again therefore triggers no binding update.
    /// </summary>
    public class MainModel : INotifyPropertyChanged
    {
        private string word;
        private string text;
        private string position;
        private string status;
        private string email;
        private string mobile;
        /// <summary>
        /// Created once per model; AddLine appends to this instance, so replacing it through
        /// Document discards the earlier lines.
        /// </summary>
        private FlowDocument document = new FlowDocument();
        /// <summary>
        /// Each list starts as an empty ObservableCollection, so bound views see items added or
        /// removed in place. Assigning a new list through the property raises the change instead.
        /// </summary>
        private System.Collections.Generic.IList<XZen.Blogger.Models.LikeWord> suggestions = new System.Collections.ObjectModel.ObservableCollection<XZen.Blogger.Models.LikeWord>();
        private System.Collections.Generic.IList<XZen.Blogger.Models.LikeWord> nexts = new System.Collections.ObjectModel.ObservableCollection<XZen.Blogger.Models.LikeWord>();
        private System.Collections.Generic.IList<XZen.Blogger.Models.LikeWord> previous = new System.Collections.ObjectModel.ObservableCollection<XZen.Blogger.Models.LikeWord>();
        private System.Collections.Generic.IList<XZen.Blogger.Models.LikeWord> rhymers = new System.Collections.ObjectModel.ObservableCollection<XZen.Blogger.Models.LikeWord>();
        private bool loading = false;
        private bool loggedIn = false;
        public MainModel()
        {

        }

        public void Init()
        {
        }

        public string WriteLine(string line)
        {
            // Changes the field directly, not through Text, so no PropertyChanged is raised and
            // bound views keep the old text until Text is set. While text is still null, the first
            // call returns Environment.NewLine followed by line, because null concatenates as
            // empty.
            text = text + System.Environment.NewLine + line;
            return text;
        }

        public string Write(string line)
        {

            // Appends with no separator and raises no notification; the new text is returned for
            // the caller to assign or display.
            text = text + line;
            return text;
        }

        /// <summary>
        /// Backed by the email field.
        /// </summary>
        public string UserName
        {
            get { return this.email; }
            set
            {
                if (this.email != value)
                {
                    this.email = value;
                    this.OnPropertyChanged("UserName");
                }
            }
        }
        public bool Loading
        {
            get { return this.loading; }
            set
            {
                if (this.loading != value)
                {
                    this.loading = value;
                    this.OnPropertyChanged("Loading");
                }
            }
        }
        /// <summary>
        /// Login state, raised as IsLoggedIn, so bindings must use that exact name.
        /// </summary>
        public bool IsLoggedIn
        {
            get { return this.loggedIn; }
            set
            {
                if (this.loggedIn != value)
                {
                    this.loggedIn = value;
                    this.OnPropertyChanged("IsLoggedIn");
                }
            }
        }
        public string Mobile
        {
            get { return this.mobile; }
            set
            {
                if (this.mobile != value)
                {
                    this.mobile = value;
                    this.OnPropertyChanged("Mobile");
                }
            }
        }
        public string Word
        {
            get { return this.word; }
            set
            {
                if (this.word != value)
                {
                    this.word = value;
                    this.OnPropertyChanged("Word");
                }
            }
        }
        public string Text
        {
            get { return this.text; }
            set
            {
                if (this.text != value)
                {
                    this.text = value;
                    this.OnPropertyChanged("Text");
                }
            }
        }
        /// <summary>
        /// Backed by the position field and raised as "Position".
        /// </summary>
        public string Position
        {
            get { return this.position; }
            set
            {
                if (this.position != value)
                {
                    this.position = value;
                    this.OnPropertyChanged("Position");
                }
            }
        }
        public string Status
        {
            get { return this.status; }
            set
            {
                if (this.status != value)
                {
                    this.status = value;
                    this.OnPropertyChanged("Status");
                }
            }
        }
        /// <summary>
        /// != on an IList compares references, so reassigning the same list raises nothing even if
        /// its contents changed.
        /// </summary>
        public System.Collections.Generic.IList<XZen.Blogger.Models.LikeWord> Suggestions

        {
            get { return this.suggestions; }
            set
            {
                if (this.suggestions != value)
                {
                    this.suggestions = value;
                    this.OnPropertyChanged("Suggestions");
                }
            }
        }
        public System.Collections.Generic.IList<XZen.Blogger.Models.LikeWord> NextWords

        {
            get { return this.nexts; }
            set
            {
                if (this.nexts != value)
                {
                    this.nexts = value;
                    this.OnPropertyChanged("NextWords");
                }
            }
        }
        public System.Collections.Generic.IList<XZen.Blogger.Models.LikeWord> PreviousWords

        {
            get { return this.previous; }
            set
            {
                if (this.previous != value)
                {
                    this.previous = value;
                    this.OnPropertyChanged("PreviousWords");
                }
            }
        }
        public System.Collections.Generic.IList<XZen.Blogger.Models.LikeWord> Rhymers

        {
            get { return this.rhymers; }
            set
            {
                if (this.rhymers != value)
                {
                    this.rhymers = value;
                    this.OnPropertyChanged("Rhymers");
                }
            }
        }

        /// <summary>
        /// The comparison is by reference, so changes made inside the same FlowDocument do not pass
        /// through this setter.
        /// </summary>
        public FlowDocument Document
        {
            get { return document; }
            set
            {
                if (this.document != value)
                {
                    this.document = value;
                    this.OnPropertyChanged("Document");
                }
            }
        }

        private string selectedSuggestion;
        /// <summary>
        /// The selection properties hold plain strings, not the LikeWord items of the lists, so
        /// each is tracked apart from its list.
        /// </summary>
        public string SelectedSuggestion
        {
            get { return this.selectedSuggestion; }
            set
            {
                if (this.selectedSuggestion != value)
                {
                    this.selectedSuggestion = value;
                    this.OnPropertyChanged("SelectedSuggestion");
                }
            }
        }
        private string selectedNextWord;
        public string SelectedNextWord
        {
            get { return this.selectedNextWord; }
            set
            {
                if (this.selectedNextWord != value)
                {
                    this.selectedNextWord = value;
                    this.OnPropertyChanged("SelectedNextWord");
                }
            }
        }
        private string selectedPreviousWord;
        public string SelectedPreviousWord
        {
            get { return this.selectedPreviousWord; }
            set
            {
                if (this.selectedPreviousWord != value)
                {
                    this.selectedPreviousWord = value;
                    this.OnPropertyChanged("SelectedPreviousWord");
                }
            }
        }
        private string selectedRhyme;
        public string SelectedRhyme
        {
            get { return this.selectedRhyme; }
            set
            {
                if (this.selectedRhyme != value)
                {
                    this.selectedRhyme = value;
                    this.OnPropertyChanged("SelectedRhyme");
                }
            }
        }

        /// <summary>
        /// Adds one paragraph holding line to the current FlowDocument. The Document reference does
        /// not change, so its setter would not fire, and the change is raised here by hand so that
        /// bound viewers refresh.
        /// </summary>
        public void AddLine(string line)
        {
            this.document.Blocks.Add(new Paragraph(new Run(line)));
            this.OnPropertyChanged("Document");
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached. The names passed in are string literals that
        /// must match the property names, or the bindings will not update.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
