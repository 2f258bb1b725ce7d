/*
 * Paging and sorting options that QueryBuilder writes as pairs such as
 * currentPage=2&pageSize=10&Column=Name&sortDirection=Descending.
 */
namespace Generic.Contracts.Generics
{
    public class Pagination
    {
        public int? CurrentPage { get; set; }
        public int? PageSize { get; set; }
    }

    public enum SortDirection
    {
        Ascending,
        Descending
    }

    public class SortModel
    {
        public string? SortBy { get; set; }
        public SortDirection SortDirection { get; set; }
    }
}
