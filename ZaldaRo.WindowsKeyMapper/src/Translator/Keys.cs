using ZaldaRo.WindowsKeyMapper.Interfaces;
using ZaldaRo.WindowsKeyMapper.Models;
using System.Windows.Forms;

namespace ZaldaRo.WindowsKeyMapper.Translator
{
}
