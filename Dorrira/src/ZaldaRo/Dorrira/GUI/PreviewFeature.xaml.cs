/*
 * A preview window that generates a poem with WordJaltano, using the shared WordManager, and
 * appends each line of the poem to the notepad control. Button_Click awaits WriteRubix with a null
 * argument and then passes the append loop to UpdateModelView. UpdateModelView queues that loop
 * from a pool thread onto the window's dispatcher at Background priority and logs any exception
 * from it to debug output. Errors raised before that point are written into the notepad through
 * DebugLine.
 */
using ZaldaRo.Dorrira.GUI;
using System;
using System.Diagnostics;
using System.Windows;
using static System.Net.Mime.MediaTypeNames;
using Newtonsoft.Json;
using Dorrira.NET48.Keyboard.Config.UIExtn;
using System.Windows.Controls;
using ZaldaRo.Word;
using ZaldaRo.ML.Poetry;
using ZaldaRo.ML.Builder;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ZaldaRo.Dorrira.GUI
{
    /// <summary>
    /// Interaction logic for PreviewFeature.xaml
    /// </summary>
    public partial class PreviewFeature : Window
    {
        public PreviewFeature()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns at once because the action is only queued. An exception thrown inside the action
        /// reaches the debug log, never the caller's catch.
        /// </summary>
        private void UpdateModelView(Action code)
        {
            Task.Run(() =>
            {
                // Background priority is below input and rendering, so pending clicks and redraws
                // are handled before the lines are appended.
                var loadAsync = this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    try
                    {
                        code.Invoke();
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine("Error in invoke." + e.Message);
                    }
                }));
            });
        }
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                ZaldaRo.ML.Poetry.WordJaltano jaltano = new ML.Poetry.WordJaltano(Setup.Instance.WordManager);
                Poem poem = await jaltano.WriteRubix(null);

                this.UpdateModelView(new Action(() =>
                {

                    foreach (PlainTextLine line in poem.Lines)
                    {
                        this.txtNotepad.AppendLine(line.Representation);
                    }
                }));

            }
            catch (Exception ex)
            {
                DebugLine("Some error happend." + ex.ToString());
            }
        }

        private void DebugLine(string line)
        {
            // Invoke blocks until the append is done. When called on the UI thread, as from the
            // click handler's catch, it runs the action directly.
            this.txtNotepad.Dispatcher.Invoke(new Action(() =>
            {
                txtNotepad.AppendTextThreadSafe(Environment.NewLine + line);
            }));

        }


    }
}
