/*
 * Starts an external program with its output redirected and collects that output. RunTask goes
 * through cmd.exe and blocks until the program exits. RunAsync and LaunchProcess start the program
 * and return while its output is still being read. CaptureConsoleAsync passes environment
 * variables and returns the whole stdout. These paths share CurrentProcess, the State counter and
 * outputBuilder, so each run replaces the previous run's process and log. State goes 0 after
 * construction, 1 while configuring, 2 once started, and 3 at the end of the method.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Dorrira.AI.Auto;

public class ProcessInvoker
{
    public string FileName { set; get; }
    public string Arguments { set; get; }
    public int State { set; get; }
    /// <summary>
    /// Built once in the constructor from the default Host and Port. Changing Host or Port
    /// afterwards does not update it.
    /// </summary>
    public string BaseAddress { set; get; }
    public string Name { get; internal set; }
    public int Port { set; get; } = 11380;
    public string Host { set; get; } = "localhost";

    public Thread ChildThread;
    public Process CurrentProcess;
    /// <summary>
    /// Raised for every stdout or stderr line. The sender is the shared StringBuilder holding the
    /// log so far.
    /// </summary>
    public event EventHandler<DataReceivedEventArgs> RunTaskInProgress;
    private CancellationToken token;


    public bool LaunchThread = true;
private StringBuilder outputBuilder = null;
    public ProcessInvoker(string filename)
    {
        this.FileName = filename;
        this.State = 0;
        BaseAddress = $"http://{Host}:{Port}";

    }

    /// <summary>
    /// Runs the file's name plus Arguments through "cmd.exe /C" in the file's own directory,
    /// streaming stdout and stderr into outputBuilder. Standard input is closed right after start,
    /// so the child sees end of input immediately. The call blocks until exit and returns a Process
    /// that has already been closed.
    /// </summary>
    public Process RunTask()
    {
        FileInfo fileInfo = new FileInfo(FileName);
        State = 1;
        CurrentProcess = new Process();
        CurrentProcess.StartInfo.FileName = "cmd.exe";
        CurrentProcess.StartInfo.Arguments = " /C " + fileInfo.Name + " " + Arguments;
        CurrentProcess.StartInfo.WorkingDirectory = fileInfo.Directory.FullName;
        CurrentProcess.StartInfo.UseShellExecute = false;
        CurrentProcess.StartInfo.RedirectStandardOutput = true;
        CurrentProcess.StartInfo.StandardOutputEncoding = System.Text.Encoding.UTF8;
        CurrentProcess.StartInfo.CreateNoWindow = true;
        outputBuilder = new StringBuilder();
        CurrentProcess.StartInfo.RedirectStandardInput = true;
        CurrentProcess.StartInfo.RedirectStandardError = true;
        CurrentProcess.StartInfo.RedirectStandardOutput = true;

        CurrentProcess.OutputDataReceived += ProcessOutputHandler;
        CurrentProcess.ErrorDataReceived += ProcessOutputHandler;
        CurrentProcess.Start();
        CurrentProcess.BeginOutputReadLine();
        CurrentProcess.BeginErrorReadLine();
        CurrentProcess.StandardInput.Close();
        State = 2;

        CurrentProcess.WaitForExit();
        CurrentProcess.Close();
        State = 3;

        return CurrentProcess;
    }


    /// <summary>
    /// When LaunchThread is true, resolves FileName to a full path and starts the program on a new
    /// background thread. Any thread from an earlier call that is still alive is aborted first.
    /// When LaunchThread is false, it does the same work inline and returns whatever ChildThread
    /// already holds, which can be null.
    /// </summary>
    public Thread RunAsync()
    {
        if (LaunchThread)
        {
            ThreadStart starter = () =>
            {
                FileInfo fileInfo = new FileInfo(FileName);
                FileName = fileInfo.FullName;

                LaunchProcess(fileInfo, Arguments);
            };

            if (ChildThread != null && ChildThread.IsAlive)
            {
                ChildThread.Abort();
            }

            ChildThread = new Thread(starter)
            {
                IsBackground = true
            };
            ChildThread.Start();

        }
        else
        {
            FileInfo fileInfo = new FileInfo(FileName);
            FileName = fileInfo.FullName;
            LaunchProcess(fileInfo, Arguments);
        }

        return ChildThread;
    }

    /// <summary>
    /// Starts the program directly rather than through cmd.exe, and returns as soon as asynchronous
    /// reading of stdout and stderr has begun. State is set to 3 without waiting for the process to
    /// exit.
    /// </summary>
    public void LaunchProcess(FileInfo fileInfo, String arguments)
    {
        State = 1;
        CurrentProcess = new Process();
        CurrentProcess.StartInfo.FileName = fileInfo.FullName;
        CurrentProcess.StartInfo.Arguments = arguments;
        CurrentProcess.StartInfo.WorkingDirectory = fileInfo.Directory.FullName;
        CurrentProcess.StartInfo.UseShellExecute = false;
        CurrentProcess.StartInfo.RedirectStandardOutput = true;
        CurrentProcess.StartInfo.RedirectStandardError = true;
        CurrentProcess.StartInfo.StandardOutputEncoding = System.Text.Encoding.UTF8;
        CurrentProcess.StartInfo.CreateNoWindow = true;
        outputBuilder = new StringBuilder();

        CurrentProcess.OutputDataReceived += ProcessOutputHandler;
        CurrentProcess.ErrorDataReceived += ProcessOutputHandler;
        CurrentProcess.Start(); State = 2;
        CurrentProcess.BeginOutputReadLine();
        CurrentProcess.BeginErrorReadLine();

        State = 3;

    }

    /// <summary>
    /// Stops the worker thread and, if the process is still running, kills and closes it. Any
    /// exception from the kill is swallowed.
    /// </summary>
    public void Kill()
    {
        if (ChildThread != null && ChildThread.IsAlive)
        {
            ChildThread.Abort();
        }

        if (CurrentProcess != null && !CurrentProcess.HasExited)
        {
            try
            {
                CurrentProcess.Kill();
                CurrentProcess.Close();
            }
            catch { }

        }
    }

    /// <summary>
    /// Appends each line without a line break, so GetLog returns the lines joined together. The
    /// end-of-stream event carries null Data, which adds nothing.
    /// </summary>
    private void ProcessOutputHandler(Object sendingProcess, DataReceivedEventArgs outLine)
    {
        lock (outputBuilder) outputBuilder.Append(outLine.Data);

        if (RunTaskInProgress != null)
        {
            RunTaskInProgress(outputBuilder, outLine);
        }
    }
    /// <summary>
    /// Returns an empty string until one of the run methods has created the log.
    /// </summary>
    public string GetLog() {   

        if (outputBuilder != null)
        {
            return outputBuilder.ToString();
        }
        else { return string.Empty; } 

    }

    /// <summary>
    /// Each dictionary entry becomes an environment variable of the child process. Stderr is
    /// consumed asynchronously while stdout is read synchronously to the end, and no handler is
    /// attached here, so stderr lines are not logged. The short delay is the method's only await,
    /// so the blocking read still runs on the caller's continuation.
    /// </summary>
    public async Task<string> CaptureConsoleAsync(Dictionary<string, string> variables) {

        FileInfo fileInfo = new FileInfo(FileName);
        State = 1;
        CurrentProcess = new Process();
        CurrentProcess.StartInfo.FileName = fileInfo.FullName;
        CurrentProcess.StartInfo.Arguments = Arguments;
        CurrentProcess.StartInfo.WorkingDirectory = fileInfo.Directory.FullName;
        CurrentProcess.StartInfo.UseShellExecute = false;
        CurrentProcess.StartInfo.RedirectStandardOutput = true;
        CurrentProcess.StartInfo.RedirectStandardError = true;
        CurrentProcess.StartInfo.StandardOutputEncoding = System.Text.Encoding.UTF8;
        CurrentProcess.StartInfo.CreateNoWindow = true;
        CurrentProcess.StartInfo.RedirectStandardInput = true;

        foreach (var variable in variables) {
            CurrentProcess.StartInfo.Environment[variable.Key] = variable.Value;
        }

        CurrentProcess.Start();
        CurrentProcess.BeginErrorReadLine();
        CurrentProcess.StandardInput.Close();
        await Task.Delay(5);
        State = 2;
        string output = CurrentProcess.StandardOutput.ReadToEnd();

        CurrentProcess.WaitForExit();
        State = 3;

        return output;
    }
}
