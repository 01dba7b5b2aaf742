using System;
using System.Windows;

namespace ZaldaRo.Dorrira
{
    public partial class MainEntryWindow : Window
    {
        public MainEntryWindow(string[] args) { }
        public void CloseUp() { }
        public void ShowProgress() { }
        public void HideProgress() { }
        public void OpenMenuItem_Click(object sender, EventArgs e) { }
        public void OpenNotepadIconMenuItem_Click(object sender, EventArgs e) { }
        public void OpenGenAIIconMenuItem_Click(object sender, EventArgs e) { }
        public void ExitMenuItem_Click(object sender, EventArgs e) { }
    }
}
