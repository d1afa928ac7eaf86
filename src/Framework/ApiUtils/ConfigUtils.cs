using System.IO;
using Microsoft.Extensions.Configuration;

namespace GALREVAN.Framework.ApiUtils
{
    public static class ConfigUtils
    {
        /// <summary>
        /// Reads a "Section:Key" setting from appsettings.json in the working directory, with
        /// environment variables (Section__Key) over it. The files are read at each call.
        /// </summary>
        public static string GetConfig(string key)
        {
            var configuration = new ConfigurationBuilder()
                .SetBasePath(Directory.GetCurrentDirectory())
                .AddJsonFile("appsettings.json", optional: true)
                .AddEnvironmentVariables()
                .Build();
            return configuration[key];
        }
    }
}
