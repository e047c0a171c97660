/*
 * Talks to SmugMug's 1.3.0 JSON API for the connected account. Every callMethod request is a GET
 * to smugmugApiAddress with the method name in its query, and signedAddress signs it with OAuth
 * HMAC-SHA1 using the consumer key and secret from GlobalConstFile plus the account's token. The
 * listings become name-to-id dictionaries or SmugMugAlbumsCollection objects, and the create
 * methods return the new item's id. SmugmugUploadHelper reuses signedAddress for uploads and
 * callMethod to check tokens.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using OAuth;

namespace SmugmugUploader
{
    /// <summary>
    /// SmugFunc calls SmugMug's API 1.3.0 (JSON) for the categories, sub-categories and albums of the connected account
    /// </summary>
    public static class SmugFunc
    {
        private static string SmugmugApiAddress = ConfigurationManager.AppSettings["smugmugApiAddress"];

        #region Signed requests
        /// <summary>
        /// the address with its query parameters signed for the connected account
        /// </summary>
        public static string signedAddress(string address, string httpMethod, string token, string tokenSecret)
        {
            // The timestamp and nonce are generated on each call, so the same input gives a
            // different signed address every time.
            OAuthBase oAuthBase_Object = new OAuthBase();
            string normalizedUrl, normalizedReqParams;
            oAuthBase_Object.includeVersion = true;
            string signature = oAuthBase_Object.GenerateSignature(new Uri(address), GlobalConstFile.Smugmug_CONSUMER_KEY, GlobalConstFile.Smugmug_CONSUMER_SECRET,
                token, tokenSecret, httpMethod, oAuthBase_Object.GenerateTimeStamp(), oAuthBase_Object.GenerateNonce(),
                OAuthBase.SignatureTypes.HMACSHA1, out normalizedUrl, out normalizedReqParams);
            // The result is the normalized address followed by the parameter string that
            // GenerateSignature built, which holds the address's own query parameters plus the
            // OAuth ones. The URL-encoded signature is appended last.
            return normalizedUrl + "?" + normalizedReqParams + "&oauth_signature=" + oAuthBase_Object.UrlEncode(signature);
        }

        /// <summary>
        /// calls one method of the API for the connected account and returns its reply
        /// </summary>
        public static JObject callMethod(string method)
        {
            // Uses the stored tokens, so an account must be connected first.
            return callMethod(method, GlobalConstFile.RespToken_Smg, GlobalConstFile.RespSecret_Smg);
        }

        public static JObject callMethod(string method, string token, string tokenSecret)
        {
            // The method text may carry extra parameters joined with &. For example,
            // "smugmug.subcategories.get&CategoryID=12" becomes
            // ?method=smugmug.subcategories.get&CategoryID=12, which is why callers escape the
            // values they append. An error status throws a WebException.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(signedAddress(SmugmugApiAddress + "?method=" + method, "GET", token, tokenSecret));
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return JObject.Parse(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// A missing list gives an empty dictionary. When two items share a name, the first item's
        /// id is kept. An item without Name or id throws.
        /// </summary>
        private static Dictionary<string, string> namesAndIds(JToken list)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (list != null)
            {
                foreach (JToken item in list)
                {
                    if (!result.ContainsKey(item["Name"].ToString()))
                        result.Add(item["Name"].ToString(), item["id"].ToString());
                }
            }
            return result;
        }
        #endregion

        #region Categories
        public static Dictionary<string, string> GetCategories()
        {
            return namesAndIds(callMethod("smugmug.categories.get")["Categories"]);
        }

        public static Dictionary<string, string> GetSubCategories(string categoryId)
        {
            return namesAndIds(callMethod("smugmug.subcategories.get&CategoryID=" + Uri.EscapeDataString(categoryId))["SubCategories"]);
        }

        public static Dictionary<string, string> GetAllSubCategories()
        {
            return namesAndIds(callMethod("smugmug.subcategories.getAll")["SubCategories"]);
        }

        public static string CreateNewCategory(string name)
        {
            // When the reply has no Category, for example because stat is not ok, indexing the
            // null token throws.
            return callMethod("smugmug.categories.create&Name=" + Uri.EscapeDataString(name))["Category"]["id"].ToString();
        }

        /// <summary>
        /// creates a sub-category under a category or under another sub-category
        /// </summary>
        public static string CreateSubCategory(string name, string parentId)
        {
            return callMethod("smugmug.subcategories.create&Name=" + Uri.EscapeDataString(name) + "&CategoryID=" + Uri.EscapeDataString(parentId))["SubCategory"]["id"].ToString();
        }
        #endregion

        #region Albums
        public static List<SmugMugAlbumsCollection> GetAlbums()
        {
            List<SmugMugAlbumsCollection> albums = new List<SmugMugAlbumsCollection>();
            // When an album has no Category or SubCategory, SelectToken returns null and those
            // fields stay null. Every album needs an id and a Title.
            JToken list = callMethod("smugmug.albums.get")["Albums"];
            if (list != null)
            {
                foreach (JToken album in list)
                {
                    albums.Add(new SmugMugAlbumsCollection
                    {
                        album_Id = album["id"].ToString(),
                        album_name = album["Title"].ToString(),
                        Category_id = (string)album.SelectToken("Category.id"),
                        category_Name = (string)album.SelectToken("Category.Name"),
                        SubCategory_Id = (string)album.SelectToken("SubCategory.id"),
                        SubCategory_Name = (string)album.SelectToken("SubCategory.Name")
                    });
                }
            }
            return albums;
        }

        /// <summary>
        /// creates an album under the category or sub-category with that id
        /// </summary>
        public static string CreateAlbum(string title, string id)
        {
            // Makes an extra API call to decide which parameter to use. An id found among all
            // sub-categories is sent as SubCategoryID, and any other id as CategoryID. For
            // example, a sub-category with id 57 gives &SubCategoryID=57. The ?. together with ==
            // true means a missing list counts as no match.
            string parent = callMethod("smugmug.subcategories.getAll")["SubCategories"]?.Any(item => item["id"].ToString() == id) == true ? "&SubCategoryID=" : "&CategoryID=";
            return callMethod("smugmug.albums.create&Title=" + Uri.EscapeDataString(title) + parent + Uri.EscapeDataString(id))["Album"]["id"].ToString();
        }
        #endregion
    }
}
