/*
 * Describes crawl jobs. A CrawlDocument holds site patterns and scans. FillRelation completes each
 * ScanModel from its URL and attaches the SitePattern matched from its SiteLike text. The pattern
 * lookups start from the blogspot.com picker's pattern and fall back to the document's first
 * pattern when nothing matches. Sample builds and saves a document with two patterns and one scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using XZen.Blogger.Models;
using System.Net.Http;
using Newtonsoft.Json;
using ZaldaRo.Data;
using ZaldaRo.Word.Web.HtmlScrape;

namespace ZaldaRo.Word.Config
{
    public class ScanModel
    {

        public string Url { get; set; }
        public string Language { get; set; }
        public string Tag { get; set; }
        public string Owner { get; set; }
        public bool IgnoreQuery { get; set; }
        public bool CrossDomain { get; set; }
        public string DomainStartPrefix { get; set; }
        public List<ScanRule> ScanRules { get; set; }
        public string SiteLike { get; set; }
        public SitePattern Site { get; set; }


        /// <summary>
        /// Fills only fields that are still empty: "bn" and "auto" defaults, plus the URL's domain
        /// and server name. IgnoreQuery and CrossDomain are set to true and false regardless.
        /// </summary>
        public void FillFromUrl()
        {
            this.Language = String.IsNullOrEmpty(Language) ? "bn" : Language;
            this.Tag = String.IsNullOrEmpty(Tag) ? "auto" : Tag;
            this.Owner = String.IsNullOrEmpty(Owner) ? "auto" : Owner;
            this.IgnoreQuery = true;
            this.CrossDomain = false;
            FetchModel model = new FetchModel(this.Url);
            this.DomainStartPrefix = String.IsNullOrEmpty(DomainStartPrefix) ? model.GetDomain() : DomainStartPrefix;
            this.SiteLike = String.IsNullOrEmpty(SiteLike) ? model.GetServerDns() : SiteLike;
        }
        /// <summary>
        /// Unlike the parameterless overload, overwrites every field from url and the fixed
        /// defaults.
        /// </summary>
        public void FillFromUrl(string url)
        {
            this.Url = url;
            this.Language = "bn";
            this.Tag = "auto";
            this.Owner = "auto";
            this.IgnoreQuery = true;
            this.CrossDomain = false;
            FetchModel model = new FetchModel(this.Url);
            this.DomainStartPrefix = model.GetDomain();
            this.SiteLike = model.GetServerDns();
        }
        public FetchModel GetEntryPoint(){
            FetchModel model = new FetchModel(this.Url);
            return model;
         }
         /// <summary>
         /// True when SiteLike ends with ".api"; throws if SiteLike is null.
         /// </summary>
         public bool IsApiSupported(){
            bool canSupportApi = this.SiteLike.EndsWith(".api");
            return canSupportApi;
         }
        /// <summary>
        /// Text of SiteLike before its first dot; for example, "wordpress.com" gives "wordpress".
        /// </summary>
        public string GetFamily(){
            var parts = this.SiteLike.Split('.');
            return parts[0];
         }
        /// <summary>
        /// Second dot-separated part of SiteLike, for example "com" for "wordpress.com". SiteLike
        /// must contain a dot, or the indexing throws.
        /// </summary>
        public string GetExtractMethod(){
            var parts=this.SiteLike.Split('.');
            return parts[1];
         }
        public FetchModel GetEntryPoint(string url)
        {
            FetchModel model = new FetchModel(url);
            return model;
        }



    }

    public class SitePattern
    {
        public string Domain
        {
            get; set;
        } = "";
        public string SiteLike { get; set; } = "";
        public ExtractOption Includes
        {
            get; set;
        } = new ExtractOption();
        public ExtractOption Excludes
        {
            get; set;
        } = new ExtractOption();
        public string PostUrlPattern
        {
            get; set;
        } = "";
    }

    public class CrawlDocument
    {
        public int? MaxThread { get; set; }
        public string User { get; set; }
        public string BaseDirectory { get; set; }
        public List<SitePattern> SitePatterns { get; set; }
        public List<ScanModel> Scans { get; set; }
        public CrawlDocument()
        {
            Scans = new List<ScanModel>();
            SitePatterns = new List<SitePattern>();
            MaxThread = 2;
        }
        public void FillRelation()
        {
            foreach (var item in Scans)
            {
                if (String.IsNullOrEmpty(item.DomainStartPrefix))
                {
                    Uri blogUri = new Uri(item.Url);
                    item.DomainStartPrefix = blogUri.GetLeftPart(UriPartial.Authority);
                }
                item.FillFromUrl();
                item.Site = FindPattern(item.SiteLike);
            }
        }
        /// <summary>
        /// Picks the first pattern whose SiteLike occurs in the lowercased url; an empty SiteLike
        /// matches any url. With no match it returns the first pattern, or null if the list is
        /// empty. An empty url keeps the blogspot.com default.
        /// </summary>
        public SitePattern GuessPatternFromUrl(string url)
        {
            SitePattern returnValue = PickWebFactory.GetWebPicker("blogspot.com").Site;
            if (!String.IsNullOrEmpty(url))
            {
                string lurl = url.ToLower();
                var site = SitePatterns.Where(x=> lurl.IndexOf(x.SiteLike) >= 0).FirstOrDefault();
                if(site == null)
                {
                    returnValue = SitePatterns.FirstOrDefault();
                }
                else
                {
                    returnValue = site;
                }
            }

            return returnValue;
        }
        /// <summary>
        /// Splits hint on '/' and '.', tries the parts in order, and returns the first pattern
        /// whose SiteLike contains the current part; for example, "wordpress.com" matches on
        /// "wordpress". Without a match it falls back to the first pattern, or null. An empty hint
        /// keeps the blogspot.com default.
        /// </summary>
        public SitePattern FindPattern(string hint)
        {
            SitePattern returnValue = PickWebFactory.GetWebPicker("blogspot.com").Site;
            if (!String.IsNullOrEmpty(hint))
            {
                var domainlikes = hint.Split("/.".ToCharArray());
                foreach (var part in domainlikes)
                {
                    returnValue = SitePatterns.Where(x => x.SiteLike.Contains(part.ToLower())).FirstOrDefault();
                    if(returnValue != null)
                    {
                        break;
                    }
                }
                if (returnValue == null)
                {
                    returnValue = SitePatterns.FirstOrDefault();
                }
            }

            return returnValue;
        }
        /// <summary>
        /// Requires an exact SiteLike match with hint, otherwise uses the blogspot.com default. The
        /// scan takes the model's URL and domain, and the current OS user as owner.
        /// </summary>
        public ScanModel GuessScanPattern(FetchModel model, string hint)
        {

            SitePattern sitePattern = PickWebFactory.GetWebPicker("blogspot.com").Site;
            if (!String.IsNullOrEmpty(hint))
            {
                sitePattern = SitePatterns.Where
                        (x => x.SiteLike == hint).FirstOrDefault() ?? sitePattern;
            }


            ScanModel scan = new ScanModel()
            {
                CrossDomain = false,
                IgnoreQuery = true,
                Language = "bn",
                Owner = System.Environment.UserName,
                Tag = "dehlij",
                Url = model.Url,
                DomainStartPrefix = model.GetDomain(),
                SiteLike = sitePattern.SiteLike,
                Site = sitePattern
            };
            return scan;
        }
        public static void Sample(string fileName)
        {

            CrawlDocument document = new CrawlDocument()
            {
                User = "sample.user@mail.example",
            };


            var wordpressPicker =  PickWebFactory.GetWebPicker("wordpress.com");
            var blogspotPicker = PickWebFactory.GetWebPicker("blogspot.com");

            var sitePattern1 = new SitePattern()
            {
                Domain = "wordpress.com",
                SiteLike = "wordpress.com",
                Includes = wordpressPicker.Site.Includes,
                Excludes = new ExtractOption()
            };
            var sitePattern2 = new SitePattern()
            {
                Domain = "blogspot.com",
                SiteLike = "blogspot.com",
                Includes = blogspotPicker.Site.Includes,
                Excludes = new ExtractOption()
            };
            // Blogspot is added first, so the first-pattern fallbacks in the lookups return it.
            document.SitePatterns.Add(sitePattern2);
            document.SitePatterns.Add(sitePattern1);

            var blog = new ScanModel()
            {
                CrossDomain = false,
                IgnoreQuery = true,
                Language = "bn",
                Owner = System.Environment.UserName,
                Tag = "dehlij",
                Url = "https://sampleblog.example",
                DomainStartPrefix = "https://sampleblog.example",
                SiteLike = "wordpress.com",
                Site = sitePattern1
            };
            document.Scans.Add(blog);

            document.Save(fileName);
        }
    }
}
