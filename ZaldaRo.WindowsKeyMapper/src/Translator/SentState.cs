/*
 * Lists send states from None (0) to Reverted (5), with Clear set apart at 100.
 */
namespace ZaldaRo.WindowsKeyMapper.Translator
{
  
    public enum SentState
    {
        None,
        Queued,
        Translated,
        Enqueued,
        Sent,
        Reverted,
        Clear = 100
    }
}
