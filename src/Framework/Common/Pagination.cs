/*
 * A page's number and size as requested, the matching-row total, and its rows.
 */
using System.Collections.Generic;

namespace GALREVAN.Framework.Common
{
    public class Pagination<T>
    {
        public int Page { get; set; }
        public int Size { get; set; }
        public int TotalCount { get; set; }
        public List<T> Content { get; set; }
    }
}
