/*
 * Checks a plain component's notice and the query string that QueryBuilder builds from a base,
 * paging, sorting and an object's properties.
 */
using AuthModule;
using Bunit;
using Generic.Contracts.Generics;
using UI.Services.Utils;

namespace AuthLib.Tests;

public class LibraryTests : BunitContext
{
    [Fact]
    public void Component1_RendersItsNotice()
    {
        Assert.Equal("This component is defined in the AuthLib library.", Render<Component1>().Find("div").TextContent.Trim());
    }

    [Fact]
    public void QueryBuilder_JoinsBasePaginationSortAndModelAsEscapedPairs()
    {
        var query = new QueryBuilder()
            .AddPagination(new Pagination { CurrentPage = 2, PageSize = 10 })
            .AddSort(new SortModel { SortBy = "Name", SortDirection = SortDirection.Descending })
            .AddModelProperties(new { Search = "a&b=c", Page = 0, Empty = (string?)null })
            .AddBase("api/users?");

        // The base comes first even though AddBase is called last. Model names start lower-case
        // (Search becomes search), values are escaped (& as %26, = as %3D), the null member is
        // dropped and zero is kept.
        Assert.Equal("api/users?currentPage=2&pageSize=10&Column=Name&sortDirection=Descending&search=a%26b%3Dc&page=0", query.ToString());
    }

    [Fact]
    public void QueryBuilder_LeavesOutNullPaginationSortAndModel()
    {
        var query = new QueryBuilder().AddPagination(null!).AddSort(null!).AddModelProperties<object>(null!).AddBase("api/users");

        Assert.Equal("api/users", query.ToString());
    }
}
