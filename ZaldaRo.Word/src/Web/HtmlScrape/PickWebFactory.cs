/*
 * Picks a scraper by searching the pattern name for substrings in a fixed order: "wordpress.com",
 * then "blogspot.com", then "gan", with a plain PickWebScrap otherwise. The first match wins, so
 * "organ.blogspot.com" gets BlogSpotWeb.
 */
namespace ZaldaRo.Word.Web.HtmlScrape
{
    public class PickWebFactory
    {
        public static PickWebScrap GetWebPicker(string patternName)
        {
            var web = new PickWebScrap();
            // IndexOf here is case-sensitive, so "WordPress.com" falls through; a null name
            // throws.
            if (patternName.IndexOf("wordpress.com") > -1)
            {
                web = new WordPressWeb();
            }
            else if (patternName.IndexOf("blogspot.com") > -1)
            {
                web = new BlogSpotWeb();
            }
            else if (patternName.IndexOf("gan") > -1)
            {
                web = new GanPickWeb();
            }
            
            else
            {
                web = new PickWebScrap();
            }
            return web;
        }
    }
}
