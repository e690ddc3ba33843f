using System.Collections.Generic;

namespace Store.Web.Models
{
    /// <summary>
    /// One page of a list, with its pager.
    /// </summary>
    public class PagedListModel<T>
    {
        public IEnumerable<T> Items { get; set; }
        public Pager Pager { get; set; }
    }
}
