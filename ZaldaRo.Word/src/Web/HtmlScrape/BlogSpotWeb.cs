/*
 * Sets the inherited Site.Includes selectors so generic scraping can locate the article, title,
 * author and content on Blogspot-style pages, all by CSS class with NthChild 0. The constructor
 * applies them to itself, and InitClass can apply them to any other PickWebScrap.
 */
using ZaldaRo.Word.Config;

namespace ZaldaRo.Word.Web.HtmlScrape
{
    public class BlogSpotWeb : PickWebScrap
    {
        public BlogSpotWeb()
        {
            InitClass(this);
        }
        public void InitClass(PickWebScrap web)
        {
            web.Site.Includes.Articles = new Selector { Names = "post", Type = "css", NthChild = 0 };
            web.Site.Includes.Title = new Selector { Names = "post-title entry-title", Type = "css", NthChild = 0 };
            web.Site.Includes.Author = new Selector { Names = "post-header", Type = "css", NthChild = 0 };
            web.Site.Includes.Content = new Selector { Names = "post-body entry-content", Type = "css", NthChild = 0 };
        }
    }
}
