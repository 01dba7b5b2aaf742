/*
 * Declares the callback signature for log writes that carry an ExecutionStatusArgs.
 */
using ZaldaRo.Word.Config;
using ZaldaRo.Word.Model;
using XZen.Blogger.Models;

namespace ZaldaRo.Word.IO
{
    public delegate void WriteLogger(object o, ExecutionStatusArgs args);
}
