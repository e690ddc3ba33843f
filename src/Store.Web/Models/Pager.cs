using System;

namespace Store.Web.Models
{
    /// <summary>
    /// Paging of a list: the current page is kept within 1 and the page count.
    /// </summary>
    public class Pager
    {
        public Pager(int totalCount, int currentPage, int pageSize)
        {
            PageSize = pageSize;
            PageCount = (totalCount + pageSize - 1) / pageSize;
            CurrentPage = Math.Max(1, Math.Min(currentPage, PageCount));
        }

        public int CurrentPage { get; private set; }
        public int PageSize { get; private set; }
        public int PageCount { get; private set; }
    }
}
