/*
 * Sets the inherited Site.Includes selectors for WordPress-style pages, matching article, title,
 * author and content by CSS class with NthChild 0. The constructor applies them to itself, and
 * InitClass can configure any other PickWebScrap the same way.
 */
using ZaldaRo.Word.Config;

namespace ZaldaRo.Word.Web.HtmlScrape
{
    public class WordPressWeb : PickWebScrap
    {
        public WordPressWeb()
        {
            InitClass(this);
        }
        public void InitClass(PickWebScrap web)
        {
            web.Site.Includes.Articles = new Selector { Names = "post type-post", Type = "css", NthChild = 0 };
            web.Site.Includes.Title = new Selector { Names = "entry-title", Type = "css", NthChild = 0 };
            web.Site.Includes.Author = new Selector { Names = "tags-links", Type = "css", NthChild = 0 };
            web.Site.Includes.Content = new Selector { Names = "entry-content", Type = "css", NthChild = 0 };
        }
    }
}
