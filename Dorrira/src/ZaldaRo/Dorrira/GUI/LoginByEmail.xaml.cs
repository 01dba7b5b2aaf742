/*
 * A login window that compares the typed email and password with the service.username and
 * service.password settings from the shared Setup configuration. The outcome is reported through
 * LoginResult: 1 for a match, 10 for Reset and -100 for Exit. It is 0 after a failed attempt, and
 * also 0 if the window closes before any button is pressed. A failed attempt keeps the window open
 * and shows a status message; every other outcome closes it. The check reads
 * Setup.Instance.Config, not the ConfigOption passed to the constructor.
 */
using ZaldaRo.Word.Config;
using System.Windows;

namespace ZaldaRo.Dorrira.GUI
{
    /// <summary>
    /// Interaction logic for LoginByEmail.xaml
    /// </summary> 
    public partial class LoginByEmail : Window
    {
        private ConfigOption option;
        private int loginResult = 0;

        public ConfigOption Config
        {
            get => option;
            set => option = value;
        }

        public int LoginResult { get => loginResult; set => loginResult = value; }

        /// <summary>
        /// Reads and writes the email box directly, so setting it before the window is shown
        /// prefills the field.
        /// </summary>
        public string UserName { get { return txtEMail.Text; } set { txtEMail.Text = value; } }

        public LoginByEmail(ConfigOption config)
        {
            option = config;
            this.InitializeComponent();
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            string mailId = txtEMail.Text;
            string cypKey = txtPassword.Text;
            // By email
            var username = Setup.Instance.Config.GetSetting("service.username");
            var password = Setup.Instance.Config.GetSetting("service.password");
            
            // Ordinal, case-sensitive equality, so an email that differs from the setting only in
            // letter case does not match.
            if (mailId == username && cypKey == password)
            {
                // Writes the backing field directly, which has the same effect as the LoginResult
                // setter used elsewhere.
                loginResult = 1;
                this.Close();
            }
            else
            {
                txtStatus.Text = "The login failed. If you have forgotten your password, you can set it in the portal. ";
                LoginResult = 0;
            }
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            LoginResult = 10;
            this.Close();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            LoginResult = -100;
            this.Close();
        }
    }
}
