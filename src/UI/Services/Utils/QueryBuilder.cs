/*
 * Builds a URL query string in a single buffer. Each Add method appends escaped key=value pairs in
 * the order it is called and returns the same instance, so calls can be chained. ToString returns
 * the text. Every pair goes through AppendParameter, which adds '&' whenever the buffer already
 * holds text.
 */
using System;
using System.Reflection;
using System.Text;
using Generic.Contracts.Generics;

namespace UI.Services.Utils
{
    public class QueryBuilder
    {
        private readonly StringBuilder _builder;

        public QueryBuilder()
        {
            _builder = new StringBuilder();
        }

        public QueryBuilder AddBase(string baseString)
        {
            // The base is inserted at the very start without escaping, so it ends up before any
            // pairs already appended, whatever the call order.
            _builder.Insert(0, baseString);
            return this;
        }

        public QueryBuilder AddPagination(Pagination pagination)
        {
            if (pagination is not null)
            {
                AppendParameter("currentPage", pagination.CurrentPage.Value);
                AppendParameter("pageSize", pagination.PageSize.Value);
            }
            return this;
        }

        public QueryBuilder AddSort(SortModel sort)
        {
            // Sorting is left out entirely when no column is named.
            if (sort is not null && !string.IsNullOrEmpty(sort.SortBy))
            {
                AppendParameter("Column", sort.SortBy);
                AppendParameter("sortDirection", sort.SortDirection.ToString());
            }
            return this;
        }

        public QueryBuilder AddModelProperties<TModel>(TModel model)
        {
            if (model is null)
            {
                return this;
            }

            // Uses the compile-time type TModel rather than the runtime type, so properties
            // declared only on a derived class are not included.
            PropertyInfo[] properties = typeof(TModel).GetProperties();
            foreach (PropertyInfo property in properties)
            {
                string value = property.GetValue(model)?.ToString();
                // Null and empty values add nothing; for example, Name = "a b" becomes name=a%20b.
                if (!string.IsNullOrEmpty(value))
                {
                    AppendParameter(property.Name.ToLower(), value);
                }
            }
            return this;
        }

        private void AppendParameter(string key, string value)
        {
            if (_builder.Length > 0)
            {
                _builder.Append('&');
            }
            _builder.Append($"{Uri.EscapeDataString(key)}={Uri.EscapeDataString(value)}");
        }

        private void AppendParameter(string key, int value)
        {
            AppendParameter(key, value.ToString());
        }

        public override string ToString() => _builder.ToString();
    }
}
