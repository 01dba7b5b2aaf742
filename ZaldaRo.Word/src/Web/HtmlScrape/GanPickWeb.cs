/*
 * Sets the inherited Site.Includes selectors for one site layout, with article, author and content
 * matched by CSS class. The title is matched by the h1 tag rather than a class. The constructor
 * applies them to itself, and InitClass can configure any other PickWebScrap.
 */
using ZaldaRo.Word.Config;

namespace ZaldaRo.Word.Web.HtmlScrape
{
    public class GanPickWeb : PickWebScrap
    {
        public GanPickWeb()
        {
            InitClass(this);
        }
        public void InitClass(PickWebScrap web)
        {
            web.Site.Includes.Articles = new Selector { Names = "row body-content", Type = "css", NthChild = 0 };
            web.Site.Includes.Title = new Selector { Names = "h1", Type = "tag", NthChild = 0 };
            web.Site.Includes.Author = new Selector { Names = "author-name", Type = "css", NthChild = 0 };
            web.Site.Includes.Content = new Selector { Names = "post-content noselect", Type = "css", NthChild = 0 };
        }
    }
}
