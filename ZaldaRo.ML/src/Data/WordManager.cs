/*
 * Provides word lookup, spelling suggestions, rhyming and next-word queries over a tree document
 * read from the corpus binary file in the current workspace. A constructor sets up the DiskDb, a
 * WordBreaker, two memory caches and the workspace repositories; the document itself is read
 * lazily the first time NGramDocument is used, and that read also rebuilds AkadamyWordDictionary.
 * GetAllWords is the shared source for most searches, which then filter by prefix, suffix, akshar
 * count or a rhyming rank from Speaker.Bengali. Spelling suggestions generate
 * character-substitution variants with GetSpellCombinationWords and join them against the
 * dictionary, and ReadSpeller must run after the document is read so that the cleaned-up joins
 * have keys to match. BuildHash, called once the document is loaded, fills the akshar and syllable
 * caches in advance.
 */
using ZaldaRo.ML.Data;
using ZaldaRo.Word;
using ZaldaRo.Word.IO;

using ZaldaRo.Data.Tree;
using ZaldaRo.ML.Builder;
using ZaldaRo.ML.Contract;

using ZaldaRo.Indian;
using ZaldaRo.Indian.Text;

using Microsoft.Extensions.Caching.Memory;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using XZen.Blogger.Models;


namespace ZaldaRo.ML.Data
{
    /// <summary>
    /// Holds all state per instance: the caches, the dictionaries and the lazily read document. A
    /// static LastInstance slot is exposed, but nothing in this class assigns it.
    /// </summary>
    public class WordManager : IWordManager, IWordBreaker
    {
        /// <summary>
        /// Upper bound on key length used by GetAllWords and GetWord: a 29-character key passes the
        /// length filter and a 30-character key is dropped.
        /// </summary>
        public const int SAFE_SIZE = 30;

        WordBreaker breaker;

        DiskDb db;

        IFileRepository workspaceRepository;

        IFileRepository defaultWorkspaceRepository;

        /// <summary>
        /// Used as a word set. Read replaces it wholesale and stores 0 for every key, so only the
        /// keys matter to the spelling lookups.
        /// </summary>
        public Dictionary<string, int> AkadamyWordDictionary
        {
            get; set;
        }       

        public static IWordManager LastInstance
        {
            get; set;
        }

        public DiskDb Disk
        {
            get => db; set => db = value;
        }

        public WordBreaker Breaker
        {
            get => breaker; set => breaker = value;
        }


        /// <summary>
        /// Word to akshar count, filled on demand by GetAksharCount and in bulk by BuildHash;
        /// entries are set without expiration options.
        /// </summary>
        public IMemoryCache AksharCache
        {
            get; set;
        }

        /// <summary>
        /// Word to syllable count. GetAllWords reads this to fill each LikeWord's Size, so a word
        /// that has not yet been cached reports Size 0.
        /// </summary>
        public IMemoryCache SyllableCache
        {
            get; set;
        }

        
        /// <summary>
        /// Stays null until Read runs or NGramDocument is assigned; BuildHash checks this field
        /// directly so that it does not trigger a load.
        /// </summary>
        TreeDocument treeDocument = null;


        public IFileRepository DefaultWorkspaceRepository
        {
            get => defaultWorkspaceRepository; set => defaultWorkspaceRepository = value;
        }

        public IFileRepository WorkspaceRepository
        {
            get => workspaceRepository; set => workspaceRepository = value;
        }

        

        /// <summary>
        /// Maps each dictionary word with SEMI_CANDRABINDU and SEMI_VIRAMA removed back to the
        /// original word; when two words reduce to the same key, the one later in sorted order
        /// overwrites the earlier.
        /// </summary>
        public Dictionary<string, string> AkadamyStageCleanedUp { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Set only by ReadFromConfig.
        /// </summary>
        private bool loaded = false;

        /// <summary>
        /// Both constructors overwrite this, either with the given workspace name or with
        /// "default".
        /// </summary>
        private string workspace = DiskDb.Given_DefaultWorkSpaceName;

        private bool randomize = true;

        /// <summary>
        /// Take count that the search methods pass to the prefix and suffix lookups, so those
        /// lookups return up to five million matches rather than their default of 20.
        /// </summary>
        int max = 5000000;

        /// <summary>
        /// A null workspace becomes "default" and a null baseLocation becomes the current
        /// directory. The DiskDb must exist before the WordBreaker and the repositories, because
        /// both are built from it.
        /// </summary>
        public WordManager(string baseLocation = null, string workspace = null)
        {
            if (workspace != null)
            {
                Workspace = workspace;
            }
            else
                Workspace = "default";

            if (baseLocation == null)
            {                
                baseLocation = Environment.CurrentDirectory;
            }

            AksharCache = new MemoryCache(new MemoryCacheOptions());
            SyllableCache = new MemoryCache(new MemoryCacheOptions());
            AkadamyWordDictionary = new Dictionary<string, int>();

            db = new DiskDb(baseLocation);

            // Initialises the database folder under baseLocation before any repository is
            // requested from it.
            db.InitDbFolder("");


            breaker = new WordBreaker(db);


            // Both the chosen workspace directory and the default workspace directory are created
            // if missing, so later reads and writes can resolve paths in either of them.
            this.WorkspaceRepository = db.DocumentRepository.EnsureDirectoryExist(Workspace);

            this.DefaultWorkspaceRepository = db.DocumentRepository.EnsureDirectoryExist(DiskDb.Given_DefaultWorkSpaceName);
        }


        /// <summary>
        /// Uses the supplied DiskDb as it is and does not call InitDbFolder, so the caller must
        /// pass a database whose folder is already initialised.
        /// </summary>
        public WordManager(DiskDb db, string workspace = null)
        {
            if (workspace != null)
            {
                Workspace = workspace;
            }
            else
                Workspace = "default";
            this.db = db;

            breaker = new WordBreaker(db);

            AkadamyWordDictionary = new Dictionary<string, int>();
            AksharCache = new MemoryCache(new MemoryCacheOptions());
            SyllableCache = new MemoryCache(new MemoryCacheOptions());

            this.WorkspaceRepository = db.DocumentRepository.EnsureDirectoryExist(Workspace);
            this.DefaultWorkspaceRepository = db.DocumentRepository.EnsureDirectoryExist(DiskDb.Given_DefaultWorkSpaceName);

        }

        /// <summary>
        /// The first get calls Read and wraps any failure in an exception carrying the
        /// model-not-found message. Assigning a document through the setter does not rebuild
        /// AkadamyWordDictionary.
        /// </summary>
        public TreeDocument NGramDocument
        {
            get
            {
                if (treeDocument == null)
                {
                    try
                    {
                        treeDocument = Read();
                    }
                    catch (Exception ex)
                    {

                        throw new
                            Exception("The initial model is not found. Please ensure to download one or more model to work with.", ex);
                    }
                }
                return treeDocument;
            }
            set
            {
                treeDocument = value;
            }
        }

        /// <summary>
        /// Always reads from the current workspace, never from the default workspace.
        /// </summary>
        public TreeDocument Read()
        {
            this.treeDocument = TreeDocument.Read(this.WorkspaceRepository.GetFullFileName(DiskDb.Given_CorpusDataFileBin));

            // Keeps only word index values whose P equals the name of SourcePattern.Northindian
            // and uses their K as keys; ToDictionary throws if two such values share the same K.
            this.AkadamyWordDictionary = treeDocument.WordIndex.Values.Where
                (x => x.P == SourcePattern.Northindian.ToString())
                .Select(x => x.K).ToDictionary(x => x, y => 0);


            return treeDocument;
        }


        /// <summary>
        /// Builds the cleaned-up map only while it is empty, so later calls return the existing
        /// count even if AkadamyWordDictionary has since changed. The count can be lower than the
        /// dictionary size when several words collapse onto the same cleaned key.
        /// </summary>
        public int ReadSpeller()
        {
            if (AkadamyStageCleanedUp.Count <= 0)
            {
                foreach (var item in AkadamyWordDictionary.Keys.OrderBy(x => x))
                {
                    var key = item.Replace($"{(char)Speaker.Bengali.Model.SEMI_CANDRABINDU}", "").
                                    Replace($"{(char)Speaker.Bengali.Model.SEMI_VIRAMA}", "");

                    this.AkadamyStageCleanedUp[key] = item;
                }
            }
           return  this.AkadamyStageCleanedUp.Count;
        }


        /// <summary>
        /// Writes to the current workspace's corpus file. The returned string joins the repository
        /// root directory, Path.PathSeparator and the file name.
        /// </summary>
        public string Write(TreeDocument document)
        {
            TreeDocument.Write(document, this.WorkspaceRepository.GetFullFileName(DiskDb.Given_CorpusDataFileBin));
            return $"{this.WorkspaceRepository.RootDirectory}{Path.PathSeparator}{DiskDb.Given_CorpusDataFileBin}";
        }


        public string Workspace
        {
            get => workspace;
            set => workspace = value;
        }

        /// <summary>
        /// Does nothing until the document has been loaded. GetAllWords creates new LikeWord
        /// objects on every call, so the Rank and Size set here do not carry over; what lasts is
        /// the two cache entries per word, and later GetAllWords calls read Size from
        /// SyllableCache.
        /// </summary>
        public void BuildHash()
        {
            if (treeDocument != null)
            {
                var items = this.GetAllWords();
                foreach (var item in items)
                {
                    var aksharCount = Speaker.Bengali.GetAksharCount(item.Word);
                    AksharCache.Set(item.Word, aksharCount);
                    item.Rank = aksharCount;
                    item.Size = Speaker.Bengali.GetSyllableCount(item.Word);
                    SyllableCache.Set(item.Word, item.Size);
                }
            }
        }

        public bool IsWorkSpaceInitialized(string wspace)
        {
            return Directory.Exists(this.WorkspaceRepository.RootDirectory);
        }

        public bool Authenticate(string configJson)
        {
            if (loaded)
            {

            }
            return true;
        }

        /// <summary>
        /// Returns the new flag value, which is always true.
        /// </summary>
        public bool EnableRandomize()
        {
            randomize = true;
            return randomize;
        }

        /// <summary>
        /// Returns the new flag value, which is always false.
        /// </summary>
        public bool DisableRandomize()
        {
            randomize = false;
            return randomize;
        }


        public int GetRhymingRank(string word, string test)
        {
            return Speaker.Bengali.GetRhymingRank(word, test);
        }

        /// <summary>
        /// Cache-aside lookup: the first call for a word computes the count through Speaker.Bengali
        /// and stores it, and later calls return the cached value.
        /// </summary>
        public int GetAksharCount(string word)
        {
            int val = 0;
            var found = AksharCache.TryGetValue(word, out val);
            if (found)
            {
                return val;
            }
            else
            {
                val = Speaker.Bengali.GetAksharCount(word);
                AksharCache.Set(word, val);
                return val;
            }
        }

        /// <summary>
        /// Same cache-aside pattern as GetAksharCount, using SyllableCache.
        /// </summary>
        public int GetSyllableCount(string word)
        {
            int val = 0;
            var found = SyllableCache.TryGetValue(word, out val);
            if (found)
            {
                return val;
            }
            else
            {
                val = Speaker.Bengali.GetSyllableCount(word);
                SyllableCache.Set(word, val);
                return val;
            }
        }
        public List<string> GetSyllable(string word)
        {
            return Speaker.Bengali.GetSyllable(word);
        }

        /// <summary>
        /// Scans every Root entry for a key equal to the argument rather than doing a keyed lookup,
        /// then wraps the key of the first match.
        /// </summary>
        public LikeWord GetWord(string suffix)
        {
            var matches = NGramDocument.Root
                 .Where(x => x.Key == suffix)
                  .Where(x => x.Key.Length < SAFE_SIZE);
            return new LikeWord(matches.FirstOrDefault().Key);
        }

        /// <summary>
        /// Runs on a task started through Task.Factory.StartNew. Prefix results come first and
        /// suffix results follow, so a word that matches both appears twice, and take is applied
        /// only after the two lists are joined. When no word has the prefix, GetWordByPrefix
        /// returns a single-item list holding the prefix itself; that item survives here only if
        /// the prefix contains word.
        /// </summary>
        public async Task<List<LikeWord>> SearchWordsByPrefixSuffix(string word, string prefix, string suffix, int take = 10000)
        {
            return await Task<List<LikeWord>>.Factory.StartNew(() =>
            {
                List<LikeWord> words1 = new List<LikeWord>();
                List<LikeWord> words2 = new List<LikeWord>();
                if (!string.IsNullOrEmpty(prefix))
                {
                    words1 = GetWordByPrefix(prefix, max);
                    words1 = words1.Where(x => x.Word.Contains(word)).ToList();
                }
                if (!string.IsNullOrEmpty(suffix))
                {
                    words2 = GetWordBySuffix(suffix, max);
                    words2 = words2.Where(x => x.Word.Contains(word)).ToList();
                }

                words1.AddRange(words2);

                return words1.Take(take).ToList();
            });
        }

        /// <summary>
        /// Runs synchronously; the awaited Task.CompletedTask finishes at once. The fallback to
        /// every word applies only when both prefix and suffix are empty, because a non-empty
        /// prefix or suffix with no matches still yields the one-item default list.
        /// </summary>
        public async Task<List<LikeWord>> SearchRandomWordsByPrefixSuffixSize(string prefix, string suffix, int[] sizes, int take = 10000)
        {
            //  getting as large a set as possible
            List<LikeWord> words1 = new List<LikeWord>();
            List<LikeWord> words2 = new List<LikeWord>();
            if (!string.IsNullOrEmpty(prefix))
            {
                words1 = GetWordByPrefix(prefix, max);
            }
            if (!string.IsNullOrEmpty(suffix))
            {
                words2 = GetWordBySuffix(suffix, max);
            }
            await Task.CompletedTask;
            words1.AddRange(words2);

            // Example: prefix and suffix both null leaves words1 empty, so every word is then
            // filtered by akshar count alone.
            if (!words1.Any())
            {
                words1 = GetAllWords();
            }
            return words1.Where(x => sizes.Contains(GetAksharCount(x.Word))).Take(take).ToList();
        }

        /// <summary>
        /// Returns word suggestion by prefix/suffix, supported by Size along with score 
        /// </summary>
        /// <param name="word"></param>
        /// <param name="prefix"></param>
        /// <param name="suffix"></param>
        /// <returns></returns>
        public async Task<List<LikeWord>> SearchWordsByPrefixSuffixSizeRhyme(string word, string prefix, string suffix, int[] sizes, int take = 10000)
        {
            // Candidates already satisfy the size filter; each one that passes the check again is
            // copied into a fresh LikeWord that carries only the word and its rhyming rank, and
            // only a rank of 1 or more is kept.
            List<LikeWord> words1 = await this.SearchRandomWordsByPrefixSuffixSize(prefix, suffix, sizes, max);
            List<LikeWord> matches = new List<LikeWord>();

            words1.ForEach(w =>
            {
                var size = GetAksharCount(w.Word);
                if (sizes.Contains(size))
                {
                    int rank = GetRhymingRank(word, w.Word);
                    if (rank >= 1)
                    {
                        LikeWord lw = new LikeWord(w.Word);
                        lw.Rank = rank;
                        matches.Add(lw);
                    }
                }
            });
            // Drops the query word itself so that a word is never suggested as its own rhyme.
            matches = matches.Where(x => x.Word != word).ToList();
            return matches;
        }

        public async Task<List<LikeWord>> SearchWordsByPrefixSuffixSize(string word, string prefix, string suffix, int[] sizes, int take = 10000)
        {
            // Same pipeline as the rhyme variant, except that every size-matching candidate is
            // kept whatever its rhyming rank, including ranks of 0 or below.
            List<LikeWord> words1 = await SearchRandomWordsByPrefixSuffixSize(prefix, suffix, sizes, max);

            List<LikeWord> matches = new List<LikeWord>();

            words1.ForEach(w =>
            {
                var size = GetAksharCount(w.Word);
                if (sizes.Contains(size))
                {
                    int rank = GetRhymingRank(word, w.Word);
                    {
                        LikeWord lw = new LikeWord(w.Word);
                        lw.Rank = rank;
                        matches.Add(lw);
                    }
                }
            });

            matches = matches.Where(x => x.Word != word).ToList();
            return matches;
        }

        /// <summary>
        /// The argument is only trimmed and validated. The result is every word from GetAllWords
        /// sorted by Word, not filtered by the argument.
        /// </summary>
        public List<LikeWord> GetAllWordsPageByPrefix(string word)
        {
            word = word.Trim();

            if (!Speaker.Bengali.IsValidString(word))
            {
                return DefaultValue(word);
            }

            var toReturn = GetAllWords().ToList();
            if (!toReturn.Any())
            {
                return DefaultValue(word);
            }
            toReturn = toReturn.OrderBy(x => x.Word).ToList();
            return toReturn;
        }

        /// <summary>
        /// Invalid input and no matches both return the one-item default list holding the prefix.
        /// Otherwise the subset kept depends on the order Randomize produces before Take, and that
        /// subset is then sorted by Word. Example: 50 matches with take 20 gives 20 of them in
        /// alphabetical order.
        /// </summary>
        public List<LikeWord> GetWordByPrefix(string prefix, int take = 20)
        {
            prefix = prefix.Trim();

            if (!Speaker.Bengali.IsValidString(prefix))
            {
                return DefaultValue(prefix);
            }

            var toReturn = GetAllWords().ToList();
            toReturn = toReturn.Where(x => x.Word.StartsWith(prefix)).ToList();

            if (!toReturn.Any())
            {
                return DefaultValue(prefix);
            }
            toReturn = toReturn.Randomize().Take(take).OrderBy(x => x.Word).ToList();
            return toReturn;
        }

        /// <summary>
        /// Mirrors GetWordByPrefix, matching with EndsWith instead of StartsWith.
        /// </summary>
        public List<LikeWord> GetWordBySuffix(string suffix, int take = 20)
        {
            suffix = suffix.Trim();

            if (!Speaker.Bengali.IsValidString(suffix))
            {
                return DefaultValue(suffix);
            }

            var toReturn = GetAllWords().ToList();
            toReturn = toReturn.Where(x => x.Word.EndsWith(suffix)).ToList();
            if (!toReturn.Any())
            {
                return DefaultValue(suffix);
            }
            toReturn = toReturn.Randomize().Take(take).OrderBy(x => x.Word).ToList();
            return toReturn;
        }

        public List<LikeWord> GetMLSuggestion(string word, int take = 10)
        {

            word = word.Trim();

            if (!Speaker.Bengali.IsValidString(word))
            {
                return DefaultValue(word);
            }

            var toReturn = new List<LikeWord>();

            return toReturn;
        }

        /// <summary>
        /// Removes the same two marks as ReadSpeller, so cleaned variants can be joined against
        /// AkadamyStageCleanedUp keys; null or empty input is returned unchanged.
        /// </summary>
        private string IgnoreCharacters(string word)
        {
            if (string.IsNullOrEmpty(word)) return word;

            var mod = word.Replace($"{(char)Speaker.Bengali.Model.SEMI_CANDRABINDU}", "").Replace($"{(char)Speaker.Bengali.Model.SEMI_VIRAMA}", "");

            return mod;
        }

        /// <summary>
        /// Get spelling suggestions from the model dictionary
        /// </summary>
        /// <param name="word"></param>
        /// <param name="take"></param>
        /// <returns></returns>
        public List<LikeWord> GetSpellSuggestion(string word, int take = 20, int maxAkshar = 5)
        {
            // Candidates are gathered in tiers, each tagged with a RankSystem value: the exact
            // dictionary word, dictionary words that start with the input, dictionary words equal
            // to a spelling variant, and cleaned dictionary keys equal to a cleaned variant.
            // Prefix expansions follow while the list is still short. The final ascending sort by
            // Rank means the numeric values of RankSystem decide which tier is listed first.
            word = word.Trim();

            if (!Speaker.Bengali.IsValidString(word))
            {
                return DefaultValue(word);
            }

            List<LikeWord> words1 = new List<LikeWord>();

            //get precise Akadamy matches
            var exactAkhadamyMatches = AkadamyWordDictionary.Keys
                .Where(x => x == word)
                .Select(x => new LikeWord(x)
                {
                    Rank = (int)RankSystem.AsWord
                }).ToList();

            // Dictionary keys are unique, so this tier adds at most one word.
            words1.AddRange(exactAkhadamyMatches);

            // get Akadamy like matches
            var likeAkhadamyMatches = AkadamyWordDictionary.Keys
               .Where(x => x.StartsWith(word))
               .Select(x => new LikeWord(x)
               {
                   Rank = (int)RankSystem.AsPrefixed
               }).ToList();

            // StartsWith is also true for the word itself, so an exact hit appears here again; the
            // later Distinct keeps the first occurrence, which is the AsWord entry.
            words1.AddRange(likeAkhadamyMatches);

            // get spelling combination suggestion
            var spellingCombination = GetSpellCombinationWords(word);

            // get spelling words without SEMI_VIRAMA && SEMI_CANDRABINDU
            var spellingCombinationWithoutIgnore = spellingCombination.Keys
                   .Select(x => IgnoreCharacters(x));

            // get combination words
            var combinations = AkadamyWordDictionary.Keys
                .Join(spellingCombination.Keys,
                      c => c,
                      k => k,
                      (c, k) => c);

            // get combinations without ignore characters above
            var combinationsWithoutIgnore = AkadamyStageCleanedUp
                .Join(spellingCombinationWithoutIgnore,
                      c => c.Key,
                      k => k,
                      (c, k) => c.Value);

            // combinations and combinationsWithoutIgnore are deferred queries, evaluated here and
            // again in the later loops. GetSpellCombinationWords always includes the input word
            // among its keys, so an exact dictionary hit also appears in this tier.
            words1.AddRange(combinations.ToList().Select(d => new LikeWord(d) { Rank = (int)RankSystem.AsWordSoundex }));
            words1.AddRange(combinationsWithoutIgnore.ToList().Select(d => new LikeWord(d) { Rank = (int)RankSystem.AsWordChandraSoundex }));


            // Expands each prefix match into dictionary words that start with it, shortest first
            // and at most take per match. Example: take 20 with 12 candidates gathered so far runs
            // this step.
            if (words1.Count < take)
            {
                // get ranked lexicons where Akhadamy matches the criteria as prefixes
                foreach (var match in likeAkhadamyMatches)
                {
                    // get ranked lexicons where Akhadamy words the criteria as prefixes
                    var akhadamyPrefixMatches = AkadamyWordDictionary.Keys
                        .Where(x => x.StartsWith(match.Word))
                        .OrderBy(x=>x.Length).Take(take)
                                    .Select(x => new LikeWord(x)
                                    {
                                        Rank = (int)RankSystem.AsPrefixed
                                    }).ToList();

                    words1.AddRange(akhadamyPrefixMatches);
                }
                
            }

            // Checked after the first expansion, against twice take. Example: take 20 with 30
            // candidates skips the first expansion but still runs this one, because 30 is below
            // 40.
            if (words1.Count < take * 2)
            {

                // get ranked lexicons where combination matches the criteria as prefixes
                foreach (var match in combinations)
                {
                    // get ranked lexicons where Akhadamy words the criteria as prefixes
                    var combinationMatches = AkadamyWordDictionary.Keys
                        .Where(x => x.StartsWith(match))
                        .OrderBy(x => x.Length).Take(take)
                                    .Select(x => new LikeWord(x)
                                    {
                                        Rank = (int)RankSystem.AsMessagedSoundex
                                    }).ToList();

                    words1.AddRange(combinationMatches);
                }

                // get ranked lexicons where combinationsWithoutIgnore matches the criteria as prefixes
                foreach (var match in combinationsWithoutIgnore)
                {
                    // get ranked lexicons where Akhadamy words the criteria as prefixes
                    var combinationsWithoutIgnoreMatches = AkadamyWordDictionary.Keys
                        .Where(x => x.StartsWith(match))
                        .OrderBy(x => x.Length).Take(take)
                                    .Select(x => new LikeWord(x)
                                    {
                                        Rank = (int)RankSystem.AsMessagePrefixedFound
                                    }).ToList();

                    words1.AddRange(combinationsWithoutIgnoreMatches);
                }
            }

            // Falls back to the one-item default list, so a valid input never returns an empty
            // list.
            if (!words1.Any())
            {
                return DefaultValue(word);
            }
            // Distinct keeps the first of any items the comparer treats as equal, so earlier tiers
            // win over later ones. OrderBy is stable, so items with equal Rank keep their
            // gathering order before Take.
            words1 = words1.Distinct(LikeWordComparer.ToInstance())
                .OrderBy(x => x.Rank).Take(take).ToList();

            return words1;
        }

        /// <summary>
        /// Get suggestions based on Ngram
        /// </summary>
        /// <param name="word"></param>
        /// <param name="take"></param>
        /// <returns></returns>
        public List<LikeWord> GetWordSuggestion(string word, int take = 20, int maxAkshar = 5)
        {
            // Size comes from SyllableCache and is 0 for words not yet cached, so uncached words
            // always pass the maxAkshar filters in this method.
            word = word.Trim();

            if (!Speaker.Bengali.IsValidString(word))
            {
                return DefaultValue(word);
            }

            List<LikeWord> words1 = new List<LikeWord>();

            // words based on prefix
            var prefixMatches = this.GetAllWords()
                    .Where(x => x.Size <= maxAkshar)
                   .Where(x => x.Word.StartsWith(word));

            words1.AddRange(prefixMatches.ToList());

            // get spelling combination suggestion
            var spellingCombination = GetSpellCombinationWords(word, 2);

            // get combination words
            var combinations = this.GetAllWords()
                .Join(spellingCombination.Keys,
                      c => c.Word,
                      k => k,
                      (c, k) => new
                      {
                          c,
                          k
                      })
                .Where(c => c.c.Size < maxAkshar)
                .Select(c => c.c.Word);

            // Prefix matches are added before variant matches, so when the same word appears in
            // both, Distinct keeps the prefix-match instance. Variant matches here must have a
            // Size strictly below maxAkshar.
            words1.AddRange(combinations.ToList().Select(d => new LikeWord(d)
            {
                Rank = 1
            }));

            if (!words1.Any())
            {
                return DefaultValue(word);
            }
            // Duplicates are removed before the stable sort by Size, and take is applied last.
            words1 = words1.Distinct(LikeWordComparer.ToInstance())
                .OrderBy(x => x.Size).Take(take).ToList();

            return words1;
        }



        /// <summary>
        /// Callers use this as their no-result answer: a single LikeWord holding the trimmed word,
        /// tagged with ID 0, the current time and Source "temp". The word must not be null, because
        /// Trim is called on it.
        /// </summary>
        public List<LikeWord> DefaultValue(string word)
        {
            word =word.Trim();

            List<LikeWord> words1 = new List<LikeWord>();

            words1.Add(new LikeWord(word)
            {
                ID = 0,
                On = DateTime.Now,
                POS = "",
                Source = "temp"
            });

            return words1;
        }

        // see this 
        // https://docs.microsoft.com/en-us/dotnet/api/system.char?view=netstandard-1.4
        public List<int> ToIntSequence(string word)
        {
            // Converts each UTF-16 code unit to an int, so a character outside the Basic
            // Multilingual Plane becomes two entries; null or empty input gives an empty list.
            List<int> wordSequence = new List<int>();
            if (string.IsNullOrEmpty(word)) return wordSequence;
            wordSequence = (word.ToCharArray().Select(x => (int)x)).ToList();
            return wordSequence;
        }

        /// <summary>
        /// Reverses ToIntSequence; values above 65535 lose their high bits when cast to char.
        /// </summary>
        public string ToWordFromIntSequence(List<int> wordSequence)
        {
            var word = new string(wordSequence.Select(x => (char)x).ToArray());

            return word;
        }

        /// <summary>
        /// Each member is formatted as a newline followed by its value, its key, and the key shown
        /// as a character. Empty input returns an empty list, although GetMembers has already been
        /// called by then.
        /// </summary>
        public List<string> ToIndianScriptSequence(string word)
        {
            List<int> wordSequence = ToIntSequence(word);
            var members = Speaker.Bengali.GetMembers(Speaker.Bengali.Model, wordSequence);
            List<string> textSeqs = new List<string>();
            if (!wordSequence.Any()) return textSeqs;
            else
            {
                foreach (var item in members)
                {
                    string str = $"{Environment.NewLine} {item.Value} = {item.Key} ({(char)item.Key} )";
                    textSeqs.Add(str);
                }
                return textSeqs;
            }
        }

        public string ToString(object item)
        {
            return JsonConvert.SerializeObject(item);
        }


        /// <summary>
        /// Joins words with bare commas and no spaces; an empty list gives an empty string.
        /// </summary>
        public string ToWords(List<LikeWord> items)
        {
            var matches = items.Select(x => x.Word);
            return string.Join(",", matches.ToArray());
        }

        /// <summary>
        /// Produces all possible set of characters that resembles the index character
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        private List<IEquivalentSet> GetPossibleCharacterSetRhymers(int ch)
        {
            // A character with no entry has no rhyming alternatives, so the generators never
            // substitute at that position.
            if (!Speaker.Bengali.RhymingCharacterSet.ContainsKey(ch))
            {
                return new List<IEquivalentSet>();
            }
            return Speaker.Bengali.RhymingCharacterSet[ch];
        }

        /// <summary>
        /// Produces all possible set of characters that resembles the index character
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        private List<IEquivalentSet> GetPossibleCharacterSetSpellers(int ch)
        {
            // A character with no entry has no spelling alternatives, so GetSpellCombinationWords
            // never substitutes at that position.
            if (!Speaker.Bengali.SuggestiveCharacterSet.ContainsKey(ch))
            {
                return new List<IEquivalentSet>();
            }
            return Speaker.Bengali.SuggestiveCharacterSet[ch];
        }

        /// <summary>
        /// Flattens the sets in order and keeps duplicates, so a character listed in two sets is
        /// tried twice; the result dictionary later absorbs the repeats.
        /// </summary>
        private List<int> GetPossibleCharacterSet(List<IEquivalentSet> sets)
        {
            List<int> set = new List<int>();
            foreach (var item in sets)
            {
                set.AddRange(item.CharSet);
            }
            return set;
        }

        private List<int> GetOptionsKeysRhymers(int key)
        {
            var sets = GetPossibleCharacterSetRhymers(key);
            return GetPossibleCharacterSet(sets);
        }

        private List<int> GetOptionsKeysSpellers(int key)
        {
            var sets = GetPossibleCharacterSetSpellers(key);
            return GetPossibleCharacterSet(sets);
        }

        /// <summary>
        /// Builds variants in two stages. First, every variant with one substituted position, or
        /// one substitution plus a second at a later position, is created from
        /// SuggestiveCharacterSet. Then each entry, including the input, gets a broken form and a
        /// combined form. Example: three characters with two alternatives each gives 10 + 6 + 2 =
        /// 18 sequences before duplicates merge. The word must be non-empty, because for an empty
        /// key the last-character read indexes -1 and throws.
        /// </summary>
        public Dictionary<string, int> GetSpellCombinationWords(string word, int level = 1)
        {
            Dictionary<string, int> results = new Dictionary<string, int>();
            List<List<int>> collection = new List<List<int>>();

            var intseq = this.ToIntSequence(word).ToArray();

            // The input is stored with value 0, but a generated variant that spells the same
            // string later overwrites it with its first code unit.
            results[word] = 0;

            for (int i = 0; i < intseq.Length; i++)
            {
                int key1 = intseq[i];
                // Starts again from the unmodified sequence for each position, and each ToList
                // copy keeps substitutions from leaking between variants.
                var firstoptions = this.ToIntSequence(word).ToList();
                var keys1 = GetOptionsKeysSpellers(key1);

                foreach (var item1 in keys1)
                {
                    var word1 = firstoptions.ToList();
                    word1[i] = item1;

                    for (int j = i + 1; j < intseq.Length; j++)
                    {
                        // Only position i has changed, so word1[j] is still the original character
                        // at j.
                        int key2 = word1[j];
                        var keys2 = GetOptionsKeysSpellers(key2);

                        foreach (var item2 in keys2)
                        {

                            var word2 = word1.ToList();
                            word2[j] = item2;
                            collection.Add(word2);
                        }
                    }

                    collection.Add(word1);
                }

            }

            // create the first collection
            collection.ForEach(d =>
            {
                var str = this.ToWordFromIntSequence(d);// for valdation
                // The stored value is the variant's first code unit; identical variants collapse
                // onto one key.
                results[str] = d[0];
            });

            Dictionary<string, int> againResults = new Dictionary<string, int>();

            foreach (var item in results)
            {
                againResults[item.Key] = item.Value;

                // lets work out the angles
                List<int> spell = new List<int>();
                List<int> ignoreViramaCandrabindu = new List<int>();
                List<int> ignoreViramaCandrabinduBroken = new List<int>();

                // Broken form: a SEMI_VIRAMA is inserted between any two consecutive consonants,
                // and everything else is copied. Combined form: a consonant followed directly by
                // SEMI_VIRAMA or SEMI_CANDRABINDU is left out, and so is a standalone
                // SEMI_CANDRABINDU; all other characters are copied. The last character is
                // appended to both forms after the loop.
                for (int i = 0; i < item.Key.Length - 1; i++)
                {
                    char ch = item.Key[i];
                    if (Speaker.Bengali.IsConsonant(ch))
                    {
                        char nch = item.Key[i + 1];

                        if (Speaker.Bengali.IsConsonant(nch))
                        {
                            spell.Add(ch);
                            spell.Add(Speaker.Bengali.Model.SEMI_VIRAMA);
                            ignoreViramaCandrabinduBroken.Add(ch);
                            ignoreViramaCandrabindu.Add(ch);
                        }

                        else if (nch == Speaker.Bengali.Model.SEMI_VIRAMA || nch == Speaker.Bengali.Model.SEMI_CANDRABINDU)
                        {
                            spell.Add(ch);
                        }
                        else
                        {
                            spell.Add(ch);
                            ignoreViramaCandrabinduBroken.Add(Speaker.Bengali.Model.SEMI_CANDRABINDU);
                            ignoreViramaCandrabindu.Add(ch);
                        }

                    }
                    else if (ch == Speaker.Bengali.Model.SEMI_CANDRABINDU)
                    {
                        spell.Add(ch);
                    }
                    else
                    {
                        spell.Add(ch);
                        ignoreViramaCandrabindu.Add(ch);
                    }
                }

                spell.Add(item.Key[item.Key.Length - 1]);
                ignoreViramaCandrabindu.Add(item.Key[item.Key.Length - 1]);

                string broken = string.Join("", spell.Select(c => (char)c));
                string combined = string.Join("", ignoreViramaCandrabindu.Select(c => (char)c));

                // Only forms that differ from their source are added, with value 1.
                if (item.Key != broken)
                {
                    againResults[broken] = 1;
                }

                if (item.Key != combined)
                {
                    againResults[combined] = 1;
                }
            }

            // valdate
            foreach (var item in againResults)
            {
                // Debug.WriteLine is compiled only when DEBUG is defined, so release builds
                // produce no output from this loop.
                Debug.WriteLine($"{item.Key} {item.Value} ");
            }

            return againResults;
        }

        /// <summary>
        /// Uses the same one-or-two-substitution generation as GetSpellCombinationWords, but with
        /// RhymingCharacterSet and no broken or combined forms. The input word is not added itself,
        /// and an empty word yields an empty dictionary.
        /// </summary>
        public Dictionary<string, int> GetRhymingWords(string word)
        {
            Dictionary<string, int> results = new Dictionary<string, int>();

            List<List<int>> collection = new List<List<int>>();

            var intseq = this.ToIntSequence(word).ToArray();

            for (int i = 0; i < intseq.Length; i++)
            {
                int key1 = intseq[i];
                var firstoptions = this.ToIntSequence(word).ToList();
                var keys1 = GetOptionsKeysRhymers(key1);

                foreach (var item1 in keys1)
                {
                    var word1 = firstoptions.ToList();
                    word1[i] = item1;

                    for (int j = i + 1; j < intseq.Length; j++)
                    {
                        int key2 = word1[j];
                        var keys2 = GetOptionsKeysRhymers(key2);

                        foreach (var item2 in keys2)
                        {

                            var word2 = word1.ToList();
                            word2[j] = item2;
                            collection.Add(word2);
                        }
                    }

                    collection.Add(word1);
                }

            }

            // create the first collection
            collection.ForEach(d =>
            {
                var str = this.ToWordFromIntSequence(d);
                results[str] = d[0];
            });

            return results;
        }

        /// <summary>
        /// Sets the loaded flag that Authenticate checks.
        /// </summary>
        public void ReadFromConfig(string configJson)
        {
            loaded = true;
        }


        public int TestRhymingWords(string word, string withWord)
        {
            return this.GetRhymingRank(word, withWord);
        }

        // needs to be fast
        public LikeWord GetRhymingRankBySuffix(string word)
        {
            // For a word of length n, tests the suffixes of lengths 1 to n-1 and tags their
            // matches with Rank 0 to n-2, so a longer shared suffix scores higher; the whole word
            // is never used as a suffix. Example: a four-character word checks suffixes of lengths
            // 1, 2 and 3 with Ranks 0, 1 and 2.
            if (string.IsNullOrEmpty(word))
            {
                return new LikeWord("");
            }

            List<LikeWord> words1 = new List<LikeWord>();

            // start with the last word only, then check for skip number one by one.
            for (int i = 0; i < word.Length - 1; i++)
            {
                int index = word.Length - 1 - i;

                var substr = word.Substring(index);
                // Only Root keys whose Value.F is greater than 1 are considered.
                var thisword = this.NGramDocument.Root
                    .Where(x => x.Key.EndsWith(substr) && x.Value.F > 1)
                    .Select(x => x.Key).ToList();

                // find all the words which ends with these.

                words1.AddRange(thisword.Select(x => new LikeWord(x)
                {
                    Rank = i
                }));
            }

            words1 = words1.Where(x => x.Word != word).ToList();


            // Skips words that end with the whole query word. Because OrderByDescending is stable,
            // ties at the top Rank go to the key added first. When nothing remains, or the word is
            // a single character, the default LikeWord value is returned.
            var result = words1.Where(x => !x.Word.EndsWith(word)).OrderByDescending(y => y.Rank).FirstOrDefault();

            return result;
        }

        // needs to be fast
        public List<LikeWord> GetRhymingWordsWithAccuracy(string word, int[] sizes, int[] accuracy)
        {
            // Keeps a word only when its akshar count is in sizes and its rhyming rank exactly
            // equals one of the accuracy values. Example: accuracy {2, 3} drops a word ranked 4.
            var words1 = GetAllWords().ToList();

            List<LikeWord> matches = new List<LikeWord>();

            words1.ForEach(w =>
            {
                var size = GetAksharCount(w.Word);
                if (sizes.Contains(size))
                {
                    int rank = GetRhymingRank(word, w.Word);

                    if (accuracy.Contains(rank))
                    {
                        LikeWord lw = new LikeWord(w.Word);
                        lw.Rank = rank;
                        matches.Add(lw);
                    }
                }
            });

            matches = matches.Where(x => x.Word != word).ToList();
            return matches;

        }
        // needs to be fast
        public List<LikeWord> GetRhymingWords(string word, params int[] sizes)
        {
            // Checks every word against sizes and keeps those whose rhyming rank is 1 or more;
            // ranks come from Speaker.Bengali.GetRhymingRank.
            var words1 = GetAllWords().ToList();

            List<LikeWord> matches = new List<LikeWord>();

            words1.ForEach(w =>
            {
                var size = GetAksharCount(w.Word);
                if (sizes.Contains(size))
                {
                    int rank = GetRhymingRank(word, w.Word);

                    if (rank >= 1)
                    {
                        LikeWord lw = new LikeWord(w.Word);
                        lw.Rank = rank;
                        matches.Add(lw);
                    }
                }
            });

            matches = matches.Where(x => x.Word != word).ToList();
            return matches;
        }


        /// <summary>
        /// Creates new LikeWord objects on every call, so changes made to them are lost. Null keys
        /// and keys of SAFE_SIZE characters or more are dropped, and calling this triggers the lazy
        /// document load.
        /// </summary>
        public List<LikeWord> GetAllWords()
        {
            var result = NGramDocument.WordIndex.Keys
                  .Where(x => x != null)
                  .Where(x => x.Length < SAFE_SIZE)
                  .Select(x => new LikeWord(x) { Size = SyllableCache.TryGetValue(x, out int size) ? size : 0 });

            return result.ToList();

        }


        /// <summary>
        /// OrderByDescending is stable, so the Randomize order only decides the order among words
        /// with equal Frequency before Take.
        /// </summary>
        public List<LikeWord> NextWord(string word, int take = 20)
        {
            var context = NGramDocument.GetNextWord(word);

            List<LikeWord> words = context.Randomize()
                                    .OrderByDescending(x => x.Frequency).Take(take)
                                    .Select(x => new LikeWord(x.Word))
                                    .ToList();

            return words;
        }

        /// <summary>
        /// Mirrors NextWord using the previous-word relation.
        /// </summary>
        public List<LikeWord> PreviousWord(string word, int take = 20)
        {
            var context = NGramDocument.GetPreviousWord(word);

            List<LikeWord> words = context.Randomize()
                                    .OrderByDescending(x => x.Frequency).Take(take)
                                    .Select(x => new LikeWord(x.Word))
                                    .ToList();

            return words;
        }
        // needs to be fast
        public List<LikeWord> GetRhymingWordsFromContext(List<LikeWord> context, string word, params int[] sizes)
        {
            // Works on a snapshot of the context list, and accepts rank 0, a looser threshold than
            // the other rhyme searches.
            List<LikeWord> matches = new List<LikeWord>();

            var copy = context.ToList();

            copy.ForEach(w =>
            {
                var size = GetAksharCount(w.Word);
                if (sizes.Contains(size))
                {
                    int rank = GetRhymingRank(word, w.Word);

                    if (rank >= 0) // 0 may be a little too optimistic
                    {
                        LikeWord lw = new LikeWord(w.Word);
                        lw.Rank = rank;
                        matches.Add(lw);
                    }
                }
            });

            matches = matches.Where(x => x.Word != word).ToList();
            return matches;
        }


        /// <summary>
        /// Appends next words for up to 20 context items to those of the main word. A word reached
        /// through several sources appears once per source, and the combined list is sorted by
        /// Frequency.
        /// </summary>
        public List<LikeWord> NextWordFromContext(List<LikeWord> context, string word, int take = 20)
        {
            var words1 = NGramDocument.GetNextWord(word);

            foreach (var item in context.Randomize().Take(20))
            {
                var words2 = NGramDocument.GetNextWord(item.Word);
                words1.AddRange(words2);
            }

            return words1
                   .OrderByDescending(x => x.Frequency)
                   .Select(x => new LikeWord(x.Word))
                   .ToList();
        }

        /// <summary>
        /// index is zero-based: index 2 with size 100 returns words 200 to 299, and the default
        /// index of 1 skips the first 100.
        /// </summary>
        public List<LikeWord> GetPageAllWords(int index = 1, int size = 100)
        {
            var result = GetAllWords().Skip(index * size).Take(size).ToList();

            return result;

        }

        public LikeWord GetRandomWord()
        {
            var rnd = new Random();

            // Random.Next excludes its upper bound and throws when Root holds fewer than 100
            // entries. The skip count comes from Root but is applied to the GetAllWords list, and
            // a skip past its end yields the default value.
            var skip = rnd.Next(100, NGramDocument.Root.Count); // 3 is too few, the NGram is too huge with English

            var result = GetAllWords().Skip(skip).Take(1).ToList();

            return result.FirstOrDefault();

        }

        /// <summary>
        /// Recursive generation of word and it's previous and next relations
        /// </summary>        
        /// <returns></returns>
        public async Task<WordTree> GetWordTree(string word, int level = 2, int take = 20)
        {
            // A word that is not a Root key gets an empty WordTree with no Word and no NextWords.
            bool valid = NGramDocument.Root.ContainsKey(word);
            if (!valid)
            {
                return new WordTree();
            }
            WordTree tree = new WordTree();

            tree.Word = GetWord(word);

            var nwords = NextWord(word, take);

            tree.NextWords = nwords.Select(x => new WordTree() { Word = x }).ToList();

            foreach (var item in tree.NextWords)
            {
                Fill(tree, word, level, take);
            }
            await Task.CompletedTask;
            return tree;
        }


        // private
        private WordTree Fill(WordTree tree, string word, int level, int take)
        {
            // Replaces the node's NextWords with NextWord results and recurses with level reduced
            // by one. Example: level 2 and take 20 gives up to 20 children, each with up to 20
            // grandchildren; the grandchildren get no NextWords, because their call starts at
            // level 0.
            if (level <= 0) return tree;
            var nwords = NextWord(word, take);
            tree.NextWords = nwords.Select(x => new WordTree() { Word = x }).ToList();
            level--;
            foreach (var item in tree.NextWords)
            {
                Fill(item, item.Word.Word, level, take);
            }
            return tree;
        }
    }
}
