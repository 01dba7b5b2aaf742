using ZaldaRo.Dorrira.GUI;
using ZaldaRo.ML.Scanner;
using Microsoft.ML;
using System;
using System.Diagnostics;
using System.Windows;
using XZen.Core.Text;
using static System.Net.Mime.MediaTypeNames;
using Newtonsoft.Json;
using XZen.Core.Serializer;
using Dorrira.NET48.Keyboard.Config.UIExtn;
using System.Windows.Controls;
using ZaldaRo.ML.IO.ImageIO;
using XZen.Core.Collections;
using ZaldaRo.Word;
using ZaldaRo.Dorrira.Core.StringUtil;
using static XZen.Core.Log.ComLog;
using ZaldaRo.Dorrira.ModelBuilder.Neural;
using ZaldaRo.ML.Poet;
using ZaldaRo.ML.Poetry;
using ZaldaRo.Dorrira.ModelBuilder.Neural.Automation;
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

        private void UpdateModelView(Action code)
        {
            Task.Run(() =>
            {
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
            this.txtNotepad.Dispatcher.Invoke(new Action(() =>
            {
                txtNotepad.AppendTextThreadSafe(Environment.NewLine + line);
            }));

        }


    }
}
