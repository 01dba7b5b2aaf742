using ZaldaRo.ML.Data;

namespace ZaldaRo.ML.Builder
{
    /// <summary>
    /// This type of object is unique in a way that two adjecent line must not have 
    /// duplicate words..
    /// </summary>
    public class UniqueTextBuilder : TextBuilder
    {
        IWordManager _manager;
        public UniqueTextBuilder(IWordManager manager) : base(manager)
        {
            _manager = manager;
        }

    }
}
