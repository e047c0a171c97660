namespace SmugmugUploader
{
    /// <summary>
    /// one SmugMug album with its category and sub-category
    /// </summary>
    public class SmugMugAlbumsCollection
    {
        public string album_Id;
        public string album_name;
        public string category_Name;
        public string Category_id;
        public string SubCategory_Name;
        public string SubCategory_Id;
    }
}
