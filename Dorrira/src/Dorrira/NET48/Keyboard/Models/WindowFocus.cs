/*
 * Pairs a native window handle with that window's title in one value.
 */
namespace Dorrira.NET48.Keyboard.Models;
public struct WindowFocus
{
	public nint Hwnd;
	public string Title;

}
