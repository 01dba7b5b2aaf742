/*
 * Builds word services: word managers from a database path or a DiskDb, each read before being
 * returned so callers receive it already loaded, and a dictionary crawler from a path, returned
 * without any read step.
 */
using ZaldaRo.ML.Poetry;
using ZaldaRo.Word;
using ZaldaRo.Word.IO;
using ZaldaRo.Word.Web;

namespace ZaldaRo.ML.Data
 {
    public class NativeFactoryManager 
    {



        public IWordManager CreateWordManager(string dbPath, string workspace)
        {
            var manager = new WordManager(dbPath,workspace);
            manager.Read();
            return manager;
        }

        public IWordManager CreateWordManager(DiskDb db, string workspace)
        {
            var manager = new WordManager(db, workspace);
            manager.Read();
    
            return manager;
        }


        #region Indian Word
        public IWordCrawWorker CreateWordSearcher(string dbPath, string workspace)
        {
            var searcher = new ZaldaRo.Word.WordDictionaryCrawler(dbPath, workspace);
            return searcher;
        }
         

           

        #endregion


    }
}
