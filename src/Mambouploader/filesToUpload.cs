namespace SmugmugUploader
{
    /// <summary>
    /// one file found in an added folder, waiting for its upload
    /// </summary>
    public class filesToUpload
    {
        public string folder_name;
        public string full_path;
        public string root_path_folderName;

        public filesToUpload(string folderName, string fullPath, string folderPath, string rootPath, string rootPathFolderName)
        {
            folder_name = folderName;
            full_path = fullPath;
            root_path_folderName = rootPathFolderName;
        }
    }
}
