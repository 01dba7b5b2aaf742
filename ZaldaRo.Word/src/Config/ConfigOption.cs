/*
 * Holds the application's settings in two name/value lists: Settings in plain text, and Masked as
 * Base64 of UTF-8 through Encode and Decode. Read loads the config file from the application base
 * directory. If that file does not exist, Read first creates a default one with Initialize and
 * Write. Write sets FileName, runs SetDataString to mirror masked entries between the lists, then
 * saves. GetSetting looks in Settings before falling back to a decoded Masked entry. A static
 * constructor fills defaultCodeLevelSecret from a Base64 license file before any member is used.
 */
using ZaldaRo.Data;
using ZaldaRo.Word.IO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Dorrira.AI.Configuration;

namespace ZaldaRo.Word.Config
{
    public class ConfigOption
    {
        /// <summary>
        /// Set to the second '|'-separated field of the decoded license file; keeps its initial
        /// value when that file is absent or unreadable.
        /// </summary>
        public static string defaultCodeLevelSecret = "";
        public static string defaultfileLink = @"https://files.example/shared/folder";
        /// <summary>
        /// Relative path, so File.ReadAllText resolves it against the process's current directory,
        /// not AppRootPath.
        /// </summary>
        const string licfile = "_lic.b6t";
        public static string AppRootPath = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Decodes the license file and, if it contains '|', takes the field at index 1. This
        /// matches the layout LicenceFileTest builds: machine|secret|ticks|365|version. Any
        /// exception, such as a missing file or invalid Base64, is swallowed and the default stays.
        /// </summary>
        static ConfigOption()
        {
            try
            {
                string fullkey = Decode(File.ReadAllText(licfile).Trim());
                if (fullkey.Contains("|"))
                {
                    defaultCodeLevelSecret = fullkey.Split('|')[1];
                }
            }
            catch (Exception e)
            {
            }

        }

        public string DorriraBackend { get; set; }
        public string ZaldaRoServiceUrl { get; set; }
        public string ClientSecret { get; set; }
        public string ClientId { get; set; }

        public string FileName { get; set; } = "file:///self";
        public DateTime Updated { get; set; } = DateTime.Now;
        public KeyNameList Settings { get; set; } = new KeyNameList();
        /// <summary>
        /// Initialize stores values here Base64-encoded, and GetSetting decodes them on lookup.
        /// </summary>
        public KeyNameList Masked = new KeyNameList();
        public ConfigOption()
        {

        }
        /// <summary>
        /// KeyNameList.Add updates an existing name instead of adding a duplicate, so calling this
        /// on a loaded config overwrites these entries. Numeric values are stored as ints and come
        /// back as strings through GetSetting.
        /// </summary>
        public void Initialize()
        {
            Settings.Add("WordBackend", LocationType.InProcess.ToString());
            Settings.Add("DorriraBackend", LocationType.InProcess.ToString());
            Settings.Add("ZaldaRoServiceUrl", "https://localhost:443/");

            Settings.Add("PythonHome", @".\venv");
            Settings.Add("PythonDLL", @".\Python38\python38.dll");
            Settings.Add("CorpusLocation", @".\corpus");
            Settings.Add("Workspace", "default");
            Settings.Add("FileLogPath", @".\logs");
            Settings.Add("NextWordCount", 20);
            Settings.Add("TotalWordsCount", 20);
            Settings.Add("KeyPressWaitMilli", 100);

            Masked.Add("DefaultCodeLevelSecret", Encode(defaultCodeLevelSecret));
            Masked.Add("DefaultFileLink", Encode(defaultfileLink));

            Masked.Add("ClientId", Encode("<client-id>"));
            Masked.Add("ClientSecret", Encode("<client-id>|<client-secret>"));
        }

        /// <summary>
        /// Settings wins over Masked for the same name, and a name found in neither returns an
        /// empty string rather than null. Example: with Masked ClientId holding Encode("abc"),
        /// GetSetting("clientid") returns "abc", since lookup ignores case.
        /// </summary>
        public string GetSetting(string key)
        {
            var signal = Settings.GetName(key);
            if (signal == null)
            {
                
                var item = Masked.GetName(key);
                if(item != null)
                {
                    return Decode(item.Value.ToString());
                }
                return string.Empty;
            }
            return signal.Value.ToString();
        }

        public string SetSetting(string key, string value)
        {
            Settings.Add(key, value);
            return value;
        }
        public KeyNameList GetDataString()
        {
            return Settings;
        }
        /// <summary>
        /// Mirrors masked entries between the two lists only when the mode entry's text is "Merge".
        /// A Development entry takes precedence: if it exists, Production is never checked, even
        /// when Development is not "Merge".
        /// </summary>
        public void SetDataString()
        {
            if (Settings.Contains("Development"))
            {
                var devMode = Settings.GetName("Development");
                if (devMode.Text() == "Merge")
                {
                    // Development copies values unchanged both ways. A Settings entry masked_X
                    // feeds Masked entry X, and every Masked entry is written back to Settings as
                    // masked_X.
                    foreach (var item in Settings)
                    {
                        if (item.Name.StartsWith("masked_"))
                        {
                            Masked.Add(item.Name.Replace("masked_", ""), item.Value);
                        }
                    }
                    foreach (var item in Masked)
                    {
                        Settings.Add("masked_" + item.Name, item.Value);
                    }
                }
            }
            else
            {
                if (Settings.Contains("Production"))
                {
                    var devMode = Settings.GetName("Production");
                    if (devMode.Text() == "Merge")
                    {
                        // Production encodes values on the way into Masked and decodes them on the
                        // way back, so Settings holds plain text under masked_ names while Masked
                        // keeps Base64. Example: masked_ClientId = "abc" becomes Masked ClientId =
                        // "YWJj", and masked_ClientId is then set back to "abc".
                        foreach (var item in Settings)
                        {
                            if (item.Name.StartsWith("masked_"))
                            {
                                Masked.Add(item.Name.Replace("masked_", ""), Encode(item.Text()));
                            }
                        }
                        foreach (var item in Masked)
                        {
                            Settings.Add("masked_" + item.Name, Decode(item.Text()));
                        }
                    }
                }
            }
        }
    

        /// <summary>
        /// Takes the same path as the static Write, so it also resets FileName and runs
        /// SetDataString.
        /// </summary>
        public ConfigOption Save()
        {
            return ConfigOption.Write(this);
        }
        /// <summary>
        /// Builds a license line of the form machine|secret|ticks|365|version and its Base64 form,
        /// and returns both along with the option text. The version inside the line comes from
        /// option's ReleaseVersion entry, defaulting to "1.0".
        /// </summary>
        public static Dictionary<string, string> LicenceFileTest(string option="")
        {
            Dictionary<string, string> returnValue = new Dictionary<string, string>();
            string ReleaseVersion = GetOptionValue(option,"ReleaseVersion","1.0");
            var MyLicFileText = $"{System.Environment.MachineName}|{defaultCodeLevelSecret}|{DateTime.Now.Ticks}|{365}|{ReleaseVersion}";
            var MyLicFileTextCoded = Encode(MyLicFileText);
            returnValue["option"] = option;
            returnValue["ReleaseVersion"] = "1.0";
            returnValue["MyLicFileText"] = MyLicFileText;
            returnValue["MyLicFileTextCoded"] = MyLicFileTextCoded;
            return returnValue;
        }
        /// <summary>
        /// When the config file is missing, a default one is created, initialized and written
        /// first, so the read that follows always goes through the file on disk. A non-empty Debug
        /// option adds Debug = Merge to Settings.
        /// </summary>
        public static ConfigOption Read(string option="")
        {
            string configFile = Path.Combine(AppRootPath, DiskDb.Given_ConfigFile);
            if (!File.Exists(configFile))
            {
                 LicenceFileTest(option);

                var config = new ConfigOption();
                config.FileName = configFile;
                config.Initialize();
                Write(config);
            }
            ConfigOption myconfig = ZaldaRo.Data.DocumentExtn.Read<ConfigOption>(configFile);
            myconfig.FileName = configFile;
            if (GetOptionValue(option,"Debug","").Length > 0)
            {
                myconfig.Settings.Add("Debug", "Merge");
            }
            myconfig.GetDataString();
            return myconfig;
        }
        /// <summary>
        /// SetDataString runs before Save so that masked_ entries in Settings are in step with
        /// Masked when written.
        /// </summary>
        public static ConfigOption Write(ConfigOption config)
        {
            string configFile = Path.Combine(AppRootPath, DiskDb.Given_ConfigFile);
            config.FileName = configFile;
            config.SetDataString();

            config.Save(configFile);
            return config;

        }
        /// <summary>
        /// Matching ignores case and the last occurrence wins; for example, "a=1;A=2" with key "a"
        /// gives "2". Returns defaultValue for an empty key or when nothing matches.
        /// </summary>
        public static string GetOptionValue(string option, string key, string defaultValue = "")
        {
            if (string.IsNullOrEmpty(key))
            {
                return defaultValue;
            }
            List<KeyMap> options = ParseLine(option);
            var item = (options.Where(x => x.Name.ToLower() == key.ToLower()).LastOrDefault());
            var returnValue = (item != null) ? item.Value.ToString() : defaultValue;
            return returnValue;

        }
        /// <summary>
        /// Splits on ';', lowercases each whole segment (names and values alike) and keeps only
        /// segments containing '='. Name is the text before the first '=', and Value is the text
        /// between the first '=' and any second one. Example: "Path=C:\A=B" yields name "path" and
        /// value "c:\a". Whitespace is not trimmed.
        /// </summary>
        public static List<KeyMap> ParseLine(string option)
        {
            if (string.IsNullOrWhiteSpace(option)) return new List<KeyMap>();

            var lines = option.Split(';').Select(x => x.ToLower()).ToArray();
            var nameValuePair = lines.Where(x => x.Contains("="))
                .Select(x => {
                    KeyMap kv = new KeyMap();
                    kv.Name = x.Split('=')[0];
                    kv.Value = x.Split('=')[1];
                    return kv;
                })
                .ToList();
            return nameValuePair;
        }

         /// <summary>
         /// Base64 of the UTF-8 bytes, reversible with Decode.
         /// </summary>
         public static string Encode(string text)
        {
             
            string encoded = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
             
            return encoded;
        }
         /// <summary>
         /// Throws FormatException when text is not valid Base64; GetSetting and the static
         /// constructor call it on stored values.
         /// </summary>
         public static string Decode(string text)
        {
             
            byte[] decodedBytes = Convert.FromBase64String(text);
            string decodedString1 = Encoding.UTF8.GetString(decodedBytes);
            
            return decodedString1 ;
        }
    }
}
