/*
 * Edits the assistant's configuration in a four-tab window. When the window loads, it registers
 * its handle with Setup.Instance's window registry, takes the shared Setup.Instance.Config object
 * and copies its values into the controls of every tab. Save writes back only the tab that is
 * showing: the matching Save method copies that tab's controls into the same configOption object,
 * stamps Updated and passes the object to ConfigOption.Write. Values edited on another tab stay
 * only in its controls until Save is pressed while that tab is shown. Each action catches its own
 * errors and shows them in the status line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using XZen.Core;
using Dorrira.NET48.Keyboard.Config.UIExtn;

using Diagnostic = XZen.Core.Diagnostic;
namespace ZaldaRo.Dorrira.GUI
{
    /// <summary>
    /// Interaction logic for ConfigWindow.xaml
    /// </summary>
    public partial class ConfigWindow : Window
    {
        /// <summary>
        /// Shared configuration object that every Load and Save method reads and changes. It starts
        /// null and is set in Window_Loaded. Each Save method creates a new one if it is still
        /// null, so saving still has a target when loading failed.
        /// </summary>
        ZaldaRo.Word.Config.ConfigOption configOption = null;
        public ConfigWindow()
        {
            InitializeComponent();
        }
        private void LoadBasic()
        {
            // Both location boxes list the LocationType names as plain strings, and SaveBasic
            // reads back the selected name through Text. If the stored backend equals none of
            // these strings, the box starts with nothing selected.
            this.cmbDorriraLocation.Items.Clear();
            foreach (string name in Enum.GetNames(typeof(ZaldaRo.Word.Config.LocationType)))
                this.cmbDorriraLocation.Items.Add(name);
            this.cmbDorriraLocation.SelectedValue = this.configOption.GetDorriraBackend();

            this.cmbWordLocation.Items.Clear();
            foreach (string name in Enum.GetNames(typeof(ZaldaRo.Word.Config.LocationType)))
                this.cmbWordLocation.Items.Add(name);
            this.cmbWordLocation.SelectedValue = this.configOption.GetWordBackend();

            this.txtFileName.Text = this.configOption.FileName;
            this.txtPythonDLL.Text = this.configOption.GetPythonDLL();
            this.txtServiceUrlRoot.Text = this.configOption.GetZaldaRoServiceUrl();
            this.txtUserName.Text = this.configOption.MaskedProperty_GetClientId();
            this.txtPassword.Password = this.configOption.MaskedProperty_GetClientSecret();

            // The Ollama and translation addresses are generic string entries under these keys.
            // SaveBasic writes them back under the same keys, so a renamed key must be changed in
            // both places.
            this.txtOllamaUrlRoot.Text = this.configOption.GetString("OllamaServiceUrl");
            this.txtTranslationUrlRoot.Text = this.configOption.GetString("TranslateServiceUrl");
        }
        private void LoadKeyboard()
        {
            this.txtLogFilePath.Text = this.configOption.Keyboard_GetLogPath();
            // key_array holds the toggle key code as an int at index 0 and the Control and Alt
            // flags as bools at indexes 1 and 2. This matches the three arguments SaveKeyboard
            // passes to Keyboard_SetToggleKey.
            object[] key_array = this.configOption.Keyboard_GetToggleKeyArray();
            cmbKey.Items.Clear();
            Array keys = Enum.GetValues(typeof(System.Windows.Forms.Keys));
            // This is the selection used when no listed key matches the stored key code.
            string selected = "F6";
            foreach (var key in keys)
            {
                // Only key names starting with "F" are offered, which covers the function keys.
                // Both branches add the name, so the list is the same either way. The branch only
                // decides the selection: a stored code of 117 equals Keys.F6 and selects "F6".
                if (key.ToString().StartsWith("F"))
                {
                    if ((int)key == (int)key_array[0])
                    {
                        selected = key.ToString();
                        this.cmbKey.Items.Add(key.ToString());
                    }
                    else
                    {
                        this.cmbKey.Items.Add(key.ToString());
                    }
                }

            }
            this.cmbKey.SelectedValue = selected;
            this.chkModifier.IsChecked = (bool)key_array[1];
            this.chkAlt.IsChecked = (bool)key_array[2];

        }
        private void LoadGenerative()
        {
            // The provider and generator boxes each hold the single item declared in the markup. A
            // stored name that is not that item leaves nothing selected, and the checks below then
            // select that item as the default.
            this.cmbWordManagerProvider.SelectedItem = this.configOption.Generative_GetWordProvider();
            this.cmbTextGenerator.SelectedItem = this.configOption.Generative_GetTextGenerator();
            // Slider values are coerced into each slider's range. A stored key wait of 1500 shows
            // as 1000, and SaveGenerative would then write 1000.
            this.sliderTotalWordToDisplayCount.Value = this.configOption.Generative_GetTotalWordsCount();
            this.sliderKeyPress.Value = this.configOption.Generative_GetKeyPressWaitMilli();
            this.sliderNextWordsCount.Value = this.configOption.Generative_GetNextWordCount();

            if (this.cmbWordManagerProvider.SelectedValue == null || string.IsNullOrEmpty(this.cmbWordManagerProvider.SelectedValue.ToString()))
                this.cmbWordManagerProvider.SelectedValue = "IWordManager";

            if (this.cmbTextGenerator.SelectedValue == null || string.IsNullOrEmpty(this.cmbTextGenerator.SelectedValue.ToString()))
                this.cmbTextGenerator.SelectedValue = "Ollama";


            // Counts of zero or below are treated as unset and replaced with 20 words to display,
            // a 10 ms key wait and 10 next words. Every slider's minimum is 0, so a saved 0
            // reappears as these defaults on the next load.
            if (this.sliderTotalWordToDisplayCount.Value <= 0) this.sliderTotalWordToDisplayCount.Value = 20;
            if (this.sliderKeyPress.Value <= 0) this.sliderKeyPress.Value = 10;
            if (this.sliderNextWordsCount.Value <= 0) this.sliderNextWordsCount.Value = 10;

            // The story and poetry flags are free text stored under these string keys; nothing
            // parses them here.
            this.txtStoryEnabled.Text = this.configOption.GetString("StoryEnabled");
            this.txtPoetryEnabled.Text = this.configOption.GetString("PoetryEnabled");
        }
        private void LoadWordManager()
        {
            this.txtLocation.Text = this.configOption.WordManager_GetCorpusLocation();
            this.txtWorkspace.Text = this.configOption.WordManager_GetWorkspace();
        }
        private void ShowStatus(string message)
        {
            lblStatus.Text = message;
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            //Handle for common btnSave
            StackPanel current_panel = this.tabMain.SelectedContent as StackPanel;
            // The selected tab's content panel is matched by its x:Name from the markup. A panel
            // renamed there falls through to the "No action defined." branch.
            if (current_panel.Name == "pnlBasic")
            {
                if (this.SaveBasic())
                    ShowStatus("Basic saved.");
                // After a basic save, configOption is replaced by the result of
                // Setup.Instance.Initialization. Later saves from this window then start from that
                // object rather than the one taken in Window_Loaded.
                this.configOption = Setup.Instance.Initialization("");
            }
            else if (current_panel.Name == "pnlKeyboard")
            {
                if (this.SaveKeyboard())
                    ShowStatus("Keyboard saved.");
            }
            else if (current_panel.Name == "pnlGenerative")
            {
                if (this.SaveGenerative())
                    ShowStatus("Generative saved.");
            }
            else if (current_panel.Name == "pnlWordManager")
            {
                if (this.SaveWordManager())
                    ShowStatus("WordManager saved.");
            }
            else
            {
                ShowStatus("No action defined.");
            }
        }
        private bool SaveBasic()
        {
            try
            {
                if (this.configOption == null) this.configOption = new Word.Config.ConfigOption();
                this.configOption.FileName = txtFileName.Text;
                this.configOption.SetPythonDLL(this.txtPythonDLL.Text);
                // Updated records the local time of this save, as every Save method does before
                // writing.
                this.configOption.Updated = DateTime.Now;
                this.configOption.SetZaldaRoServiceUrl(this.txtServiceUrlRoot.Text);
                // The backend boxes are read through Text, which gives the selected LocationType
                // name from the list LoadBasic built.
                this.configOption.SetDorriraBackend(this.cmbDorriraLocation.Text);
                this.configOption.SetWordBackend(this.cmbWordLocation.Text);
                this.configOption.MaskedProperty_SetClientId(this.txtUserName.Text);
                this.configOption.MaskedProperty_SetClientSecret(this.txtPassword.Password);
                this.configOption.SetString("OllamaServiceUrl", this.txtOllamaUrlRoot.Text);
                this.configOption.SetString("TranslateServiceUrl", this.txtTranslationUrlRoot.Text);
                // Write is handed the whole object, not just the fields set above.
                Word.Config.ConfigOption.Write(configOption);
                ShowStatus("Basic configuration written.");
                return true;
            }
            catch (Exception ex)
            {
                // A failure from any setter or from Write is shown here and sent to the diagnostic
                // console. The window stays open with the unsaved values still in its controls.
                ShowStatus("Error in writing basic config : " + ex.Message);
                Diagnostic.Console.WriteError(ex,true);
                return false;
            }
        }

        private bool SaveWordManager()
        {
            try
            {
                if (this.configOption == null) this.configOption = new Word.Config.ConfigOption();

                this.configOption.WordManager_SetCorpusLocation(this.txtLocation.Text);
                this.configOption.WordManager_SetWorkspace(this.txtWorkspace.Text);
                this.configOption.Updated = DateTime.Now;

                Word.Config.ConfigOption.Write(configOption);
                ShowStatus("Basic configuration written.");
                return true;
            }
            catch (Exception ex)
            {
                ShowStatus("Error in writing basic config : " + ex.Message);
                Diagnostic.Console.WriteError(ex,true);
                return false;
            }
        }
        private bool SaveKeyboard() {

            try
            {
                if (this.configOption == null) this.configOption = new Word.Config.ConfigOption();
                // The combo text is parsed back to a Keys member and stored as its integer, the
                // same form LoadKeyboard compares against; "F6" becomes 117. An empty box makes
                // Enum.Parse throw, and the catch reports it.
                int toggleKey = (int)(System.Windows.Forms.Keys)Enum.Parse(typeof(System.Windows.Forms.Keys), this.cmbKey.Text);
                // Unchecked or indeterminate boxes count as false through GetValueOrDefault.
                this.configOption.Keyboard_SetToggleKey(toggleKey,this.chkModifier.IsChecked.GetValueOrDefault(),this.chkAlt.IsChecked.GetValueOrDefault());
                // The keyboard save also copies the workspace text from the Word Manager tab.
                this.configOption.WordManager_SetWorkspace(this.txtWorkspace.Text);
                // The browse button fills this box with a folder, not a file name.
                this.configOption.Keyboard_SetLogPath(txtLogFilePath.Text);
                this.configOption.Updated = DateTime.Now;
                Word.Config.ConfigOption.Write(configOption);
                ShowStatus("Keyboard configuration written.");
                return true;
            }
            catch (Exception ex)
            {
                ShowStatus("Error in writing Keyboard config : " + ex.Message);
                Diagnostic.Console.WriteError(ex,true);
                return false;
            }
        }
        private bool SaveGenerative()
        {
            try
            {
                if (this.configOption == null) this.configOption = new Word.Config.ConfigOption();


                this.configOption.Generative_SetTextGenerator(this.cmbTextGenerator.Text);
                this.configOption.Generative_SetWordProvider(this.cmbWordManagerProvider.Text);
                // The sliders snap to whole ticks, so these int casts drop no fraction.
                this.configOption.Generative_SetNextWordCount((int)this.sliderNextWordsCount.Value);
                this.configOption.Generative_SetPressWaitMilli((int)this.sliderKeyPress.Value);
                this.configOption.Generative_SetTotalWordsCount((int)this.sliderTotalWordToDisplayCount.Value);
                this.configOption.Updated = DateTime.Now;

                this.configOption.SetString("StoryEnabled", this.txtStoryEnabled.Text);
                this.configOption.SetString("PoetryEnabled", this.txtPoetryEnabled.Text);      

                Word.Config.ConfigOption.Write(configOption);
                ShowStatus("Generative configuration written.");
                return true;
            }
            catch (Exception ex)
            {
                ShowStatus("Error in writing Generative config : " + ex.Message);
                Diagnostic.Console.WriteError(ex,true);
                return false;
            }
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult closes a window opened with ShowDialog and returns false to
                // its caller. For a window opened with Show the assignment throws, and the
                // exception goes to the catch.
                this.DialogResult = false;
                this.Hide();
            }
            catch (Exception ex)
            {
                Diagnostic.Console.WriteError(ex,true);
            }
        }

        private void btnPythonName_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                // The WinForms result is compared by name with DialogResult.OK, so cancelling or
                // closing the dialog leaves the text box unchanged.
                string value = ofd.ShowDialog().ToString();
                if (value == System.Windows.Forms.DialogResult.OK.ToString())
                {
                    this.txtPythonDLL.Text = ofd.FileName;
                    ShowStatus("Python configuration loaded.");
                }
            }
            catch (Exception ex)
            {
                Diagnostic.Console.WriteError(ex,true);
                ShowStatus("Error in loading python config : " + ex.Message);
            }
        }

        private void btnLocation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The same name comparison applies here: only an OK from the folder picker
                // replaces the corpus location.
                System.Windows.Forms.FolderBrowserDialog ofd = new System.Windows.Forms.FolderBrowserDialog();
                string value = ofd.ShowDialog().ToString();
                if (value == System.Windows.Forms.DialogResult.OK.ToString())
                {
                    this.txtLocation.Text = ofd.SelectedPath;
                    ShowStatus("Location Configuration loaded.");
                }
            }
            catch (Exception ex)
            {
                Diagnostic.Console.WriteError(ex,true);
                ShowStatus("Error in loading location : " + ex.Message);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The window handle exists by the time Loaded fires. Its value is passed to the
                // registry as an unsigned 32-bit number.
                IntPtr newWindowHandle = (new WindowInteropHelper(this)).Handle;
                uint hwndVal = (uint)newWindowHandle.ToInt32();
                Setup.Instance.ContextWindowsRegistry.AddToMyFamily(hwndVal);

                // The loaders run in this order against the shared Config. An exception in one
                // stops the rest, leaving the later tabs blank, and its message is shown in the
                // status line.
                this.configOption = Setup.Instance.Config;
                this.LoadBasic();
                this.LoadGenerative();
                this.LoadKeyboard();
                this.LoadWordManager();
                ShowStatus("Basic Configuration loaded.");
            }
            catch (Exception ex)
            {
                Diagnostic.Console.WriteError(ex,true);
                ShowStatus("Error in loading config : " + ex.Message);
            }
        }

        private void btnLogFilePathBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Picks a folder for the log path in the same way btnLocation_Click picks the
                // corpus folder.
                System.Windows.Forms.FolderBrowserDialog ofd = new System.Windows.Forms.FolderBrowserDialog();
                string value = ofd.ShowDialog().ToString();
                if (value == System.Windows.Forms.DialogResult.OK.ToString())
                {
                    this.txtLogFilePath.Text = ofd.SelectedPath;
                    ShowStatus("Location Configuration loaded.");
                }
            }
            catch (Exception ex)
            {
                Diagnostic.Console.WriteError(ex,true);
                ShowStatus("Error in loading location : " + ex.Message);
            }
        }
    }
}
