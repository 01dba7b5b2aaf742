/*
 * Shows a registration form filled in from the license file and the current Windows account. The
 * form closes once the agree box is ticked.
 */
namespace Dorrira.NET48.Keyboard.GUI
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for RegisterWindow.xaml
    /// </summary>
    public partial class RegisterWindow : Window
    {
        public RegisterWindow()
        {
            InitializeComponent();
        }

        private void OkayButton_Click(object sender, RoutedEventArgs e)
        {
            Boolean ret = false;
            // Because the test is against false, an indeterminate (null) checkbox state is treated
            // like a tick and lets the window close.
            if (chkAgree.IsChecked == false)
            {
                lblStatus.Text = "I agree checkbox is not ticked yet.";
            }
            else
            {
                ret = true;

                if (ret)
                {
                    this.Close();
                }
                else
                {
                    lblStatus.Text = "Registration failed. Please try after sometime.";
                }
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            bool ret = false;
            // ret is always false at this point, so the form is filled on every load.
            if (!ret)
            {
                txtInstruction.Text = "Provide your comments to register the product.";
                // The relative path resolves against the process's current directory, not the
                // executable's folder.
                txtLicenceText.Text = File.ReadAllText("./data/license.txt");
                txtEmail.Text = Environment.UserDomainName + "@gmail.com";
                txtUserName.Text = Environment.UserName;
            }
        }
    }
}
