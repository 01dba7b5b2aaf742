/*
 * Enumerations for where data is stored and for the run states of a command.
 */
using System;

namespace ZaldaRo.Word.IO
{
    public enum StorageMode
    {
        Memory,
        DiskFile,
        Stream,
        Network
    }
    public enum CommandStatus
    {
        NotStarted,
        Started,
        Paused,
        Error,
        Stopped,
        Exited
    }
}
