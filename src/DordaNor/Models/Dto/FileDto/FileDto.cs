/*
 * Describes stored files and the two inputs used to save one: a raw stream with an explicit file
 * name, or an uploaded form file. Both inputs take the same placement options: a content folder
 * type, optional unique folder and file names, and two flags that choose whether only those unique
 * names are used. Each constructor copies its arguments straight into properties, and the optional
 * strings default to empty.
 */
using System.IO;

namespace DordaNor.Models.Dto.FileDto
{
    public class FileDto
    {
        public long Id { get; set; }
        public virtual int? TenantId { get; set; }
        public long? OrganizationUnitId { get; set; }
        public virtual string FileName { get; set; }
        public virtual string FilePath { get; set; }
        public virtual string FileType { get; set; }
        public virtual long FileSize { get; set; }
        public string FileExtension { get; set; }
    }

    public class FileFromStreamInputDto
    {
        /// <summary>
        /// The stream reference is stored as given and is not read or disposed here, so the caller
        /// must keep it open until the save has finished.
        /// </summary>
        public FileFromStreamInputDto(Stream fileStream, string fileName, libs.EnvController.EnvConsts.ContentFolderType contentFolderType, string folderNameUnique = "", string fileNameUnique = "", bool useOnlyUniqueFileName = false, bool useOnlyUniqueFolderName = false)
        {

            FileStream = fileStream;
            FileName = fileName;
            ContentFolderType = contentFolderType;
            FolderNameUnique = folderNameUnique;
            FileNameUnique = fileNameUnique;
            UseOnlyUniqueFileName = useOnlyUniqueFileName;
            UseOnlyUniqueFolderName = useOnlyUniqueFolderName;
        }

        public libs.EnvController.EnvConsts.ContentFolderType ContentFolderType { get; set; }
        /// <summary>
        /// Starts empty, but the constructor overwrites it with whatever is passed, so an explicit
        /// null argument leaves it null.
        /// </summary>
        public string FolderNameUnique { get; set; } = "";
        public string FileNameUnique { get; set; } = "";
        public bool UseOnlyUniqueFileName { get; set; }
        public bool UseOnlyUniqueFolderName { get; set; }
        public Stream FileStream { get; set; }
        public string FileName { get; set; }
    }

    public class FileUploadInputDto
    {
        /// <summary>
        /// Has no FileName parameter because IFormFile already carries the uploaded file's name.
        /// </summary>
        public FileUploadInputDto(Microsoft.AspNetCore.Http.IFormFile file, libs.EnvController.EnvConsts.ContentFolderType contentFolderType, string folderNameUnique = "", string fileNameUnique = "", bool useOnlyUniqueFileName = false, bool useOnlyUniqueFolderName = false)
        {

            File = file;
            ContentFolderType = contentFolderType;
            FolderNameUnique = folderNameUnique;
            FileNameUnique = fileNameUnique;
            UseOnlyUniqueFileName = useOnlyUniqueFileName;
            UseOnlyUniqueFolderName = useOnlyUniqueFolderName;
        }

        public libs.EnvController.EnvConsts.ContentFolderType ContentFolderType { get; set; }
        public string FolderNameUnique { get; set; } = "";
        public string FileNameUnique { get; set; } = "";
        public bool UseOnlyUniqueFileName { get; set; }
        public bool UseOnlyUniqueFolderName { get; set; }
        public Microsoft.AspNetCore.Http.IFormFile File { get; set; }
    }
}
