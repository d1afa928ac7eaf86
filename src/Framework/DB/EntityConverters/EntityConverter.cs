using System;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace GALREVAN.Framework.DB.EntityConverters
{
    public static class EntityConverter
    {
        /// <summary>
        /// Stores the value unchanged and marks every value read back as UTC.
        /// </summary>
        public static readonly ValueConverter<DateTime, DateTime> DateTimeConversionToUtcKind =
            new ValueConverter<DateTime, DateTime>(v => v, v => DateTime.SpecifyKind(v, DateTimeKind.Utc));
    }
}
