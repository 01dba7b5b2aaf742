/*
 * Declares a window that tracks a selected WindowContext and its own handle, is told of context
 * changes, and consumes text asynchronously.
 */
using ZaldaRo.WindowsKeyMapper.Controller;
using System.Threading.Tasks;

namespace ZaldaRo.WindowsKeyMapper.Interfaces
{
    public interface IMyWindow
    {
        void OnWindowContextChanged(object sender, WindowContext context);
        WindowContext SelectedContext { get; set; }
        uint  MyHandle { get; set; }
        Task<int> ConsumeTextAsync(string text);
    }
}
