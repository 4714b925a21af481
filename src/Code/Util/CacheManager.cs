/*
 * Caches lookup lists in the ASP.NET runtime cache with an absolute expiry taken from app
 * settings. GetContactReasons supplies a loader that queries all contact reasons sorted by text.
 * GetFromCache returns the cached object when asked to and one exists; otherwise it runs the
 * loader and stores any non-null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HelloWorld.Code.DataAccess;
using System.Web;
using System.Web.Caching;

namespace HelloWorld.Code.Util
{
    public static class CacheManager
    {
        #region Cached Lists
        /// <summary>
        /// Passing false skips the cache read, so the database is queried and the cached entry is
        /// overwritten.
        /// </summary>
        public static List<ContactReason> GetContactReasons(bool getFromCache)
        {
            return (List<ContactReason>)GetFromCache("ContactReasons", getFromCache, () =>
            {
                using (var m = new MvcDemoEntities())
                {
                    // ToList runs the query before the context is disposed, so the cached list
                    // does not depend on an open connection.
                    return m.ContactReasons.OrderBy(c => c.ContactReasonText).ToList();
                }
            });
        }
        #endregion

        #region Private Methods

        private static object GetFromCache(string cacheKey, Func<object> f)
        {
            return GetFromCache(cacheKey, true, f);
        }

        private static object GetFromCache(string cacheKey, bool getFromCache, Func<object> f)
        {
            object data = null;
            if (getFromCache)
                data = HttpRuntime.Cache[cacheKey];

            // Reached on a cache miss, on an expired entry, or whenever getFromCache is false.
            if (data == null)
            {
                data = f();
                // A null result is not cached, so the loader runs again on the next call. The
                // expiry is absolute, with no sliding: at the default 300 seconds, an entry
                // inserted at 10:00:00 drops at 10:05:00 however often it is read.
                if (data != null)
                    HttpRuntime.Cache.Insert(cacheKey, data, null, DateTime.Now.AddSeconds(WebConfigSettings.CachingTime), TimeSpan.Zero);
            }
            return data;
        }

        #endregion
    }

    // simple helper class to manage caching timeout in web.config
    public static class WebConfigSettings
    {
        public static int CachingTime
        {
            get
            {
                // Read on every access, so a changed setting applies to the next insert.
                string cachingTime = System.Configuration.ConfigurationManager.AppSettings["CachingTime"];
                int cachingSeconds;
                // A missing, empty or non-integer "CachingTime" falls back to 300 seconds; "60"
                // gives 60.
                if (string.IsNullOrEmpty(cachingTime) || !Int32.TryParse(cachingTime, out cachingSeconds))
                    return 300;
                else
                    return cachingSeconds;
            }
        }
    }
}
