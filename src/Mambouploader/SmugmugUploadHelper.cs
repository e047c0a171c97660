/*
 * Checks a token pair against SmugMug and uploads one local file into an album, signing the
 * request with the stored account tokens. A reply whose stat is "ok" adds a row to uploadStatus,
 * and GlobalConstFile.getFlickrSmugmugOrganizerCount later counts those rows by photo or video.
 * Any exception or reply that is not "ok" gives an empty string.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace SmugmugUploader
{
    /// <summary>
    /// SmugmugUploadHelper checks the connected account's tokens and uploads files into its albums
    /// </summary>
    public static class SmugmugUploadHelper
    {
        private static string SmugmugUploadAddress = ConfigurationManager.AppSettings["smugmugUploadAddress"];
        /// <summary>
        /// Stored in upper case and compared after ToUpper, so .mp4 matches. Every other extension
        /// counts as a photo.
        /// </summary>
        private static readonly string[] videoExtensions = { ".AVI", ".MP4", ".MOV", ".3GP", ".MPEG", ".FLV", ".WMV", ".WAV", ".MKV" };

        /// <summary>
        /// whether SmugMug accepts the tokens
        /// </summary>
        public static bool validateSmugmugNew(string token, string tokenSecret)
        {
            try
            {
                // Any exception, including a network error or a reply without stat, gives false.
                return SmugFunc.callMethod("smugmug.auth.checkAccessToken", token, tokenSecret)["stat"].ToString() == "ok";
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// uploads the file into the album and records it in uploadStatus; "" on failure
        /// </summary>
        public static string SmugmugUpload(string filePath, string albumId, string destinationName, string folderFullPath)
        {
            try
            {
                // The whole file is read into memory before sending.
                byte[] bytes = File.ReadAllBytes(filePath);
                // The upload address is signed with no query parameters of its own. The album,
                // file name and format travel in the X-Smug headers instead.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(SmugFunc.signedAddress(SmugmugUploadAddress, "POST", GlobalConstFile.RespToken_Smg, GlobalConstFile.RespSecret_Smg));
                request.Method = "POST";
                request.ContentLength = bytes.Length;
                request.Headers.Add("X-Smug-AlbumID", albumId);
                // For example, "my photo.jpg" is sent as my%20photo.jpg.
                request.Headers.Add("X-Smug-FileName", Uri.EscapeDataString(Path.GetFileName(filePath)));
                request.Headers.Add("X-Smug-ResponseType", "JSON");
                request.Headers.Add("X-Smug-Version", "1.3.0");
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }

                string reply;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    reply = reader.ReadToEnd();
                }

                JObject jsonReply = JObject.Parse(reply);
                // No uploadStatus row is written when stat is not ok.
                if (jsonReply["stat"].ToString() != "ok")
                    return "";

                string photoOrVideo = videoExtensions.Contains(Path.GetExtension(filePath).ToUpper()) ? "video" : "photo";
                // The image id from the reply is stored as photoId, and the album id as
                // photosetId. uploaded is the text '1', which matches the count query in
                // GlobalConstFile.
                string query = "INSERT INTO uploadStatus (filePath, uploaded, photoOrVideo, photoId, photosetId, folderFullPath, appUserEmail, userId, DestinationToUpload) VALUES ('"
                    + filePath.Replace("'", "''") + "','1','" + photoOrVideo + "','" + jsonReply["Image"]["id"] + "','" + albumId.Replace("'", "''") + "','" + folderFullPath.Replace("'", "''") + "','"
                    + GlobalConstFile.SmugmugUploader_UserEmail.Replace("'", "''") + "','" + GlobalConstFile.Smugmug_User_ID.Replace("'", "''") + "','" + destinationName.Replace("'", "''") + "')";
                pbmSqliteHelper.insertDeleteUpdateQuery(query);
                // The reply is returned whatever number of rows the insert reports.
                return reply;
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    System.Windows.MessageBox.Show(ex.ToString());
                return "";
            }
        }
    }
}
