// Stand-in for the portal's file management service (not available here): saves uploads under the web root.
using GALREVAN.FileManagementService.Common;
using GALREVAN.Framework.Business;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using System;
using System.IO;
using System.Threading.Tasks;

namespace GALREVAN.FileManagementService.Common
{
    public enum FileTypeEnum
    {
        Other,
        Image
    }

    public class FileMetadata
    {
        public string AbsoluteUri { get; set; }
    }

    public class FileEntity
    {
        public string Name { get; set; }
        public FileMetadata FileMetadataObject { get; set; }
    }

    public static class FileUtils
    {
        private static readonly string[] _imageExtensions = { ".png", ".jpg", ".jpeg", ".gif", ".bmp", ".webp" };

        public static FileTypeEnum GetFileType(string fileName)
        {
            var extension = Path.GetExtension(fileName).ToLowerInvariant();
            return Array.IndexOf(_imageExtensions, extension) >= 0 ? FileTypeEnum.Image : FileTypeEnum.Other;
        }

        public static FileEntity ConvertIFormFileToFileEntity(this IFormFile file, Guid applicationId, RequestUser actor)
        {
            return new FileEntity() { Name = file.FileName };
        }
    }
}

namespace GALREVAN.FileManagementService.Business
{
    public interface IFileValidator
    {
        Task ValidFile(IFormFile file);
    }

    public class FileValidator : IFileValidator
    {
        private const long MaxFileSize = 5 * 1024 * 1024;

        public Task ValidFile(IFormFile file)
        {
            if (file.Length == 0 || file.Length > MaxFileSize)
            {
                throw new ArgumentException("InvalidFileSize");
            }
            return Task.CompletedTask;
        }
    }

    public interface IFileService
    {
        Task<FileEntity> UploadAsync(Guid applicationId, FileEntity fileEntity, IFormFile file, RequestUser actor);
    }

    public class FileService : IFileService
    {
        private readonly IWebHostEnvironment _environment;

        public FileService(IWebHostEnvironment environment)
        {
            _environment = environment;
        }

        public async Task<FileEntity> UploadAsync(Guid applicationId, FileEntity fileEntity, IFormFile file, RequestUser actor)
        {
            var relativePath = $"uploads/{applicationId}/{Guid.NewGuid()}{Path.GetExtension(fileEntity.Name)}";
            var fullPath = Path.Combine(_environment.WebRootPath, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            using (var stream = File.Create(fullPath))
            {
                await file.CopyToAsync(stream);
            }
            fileEntity.FileMetadataObject = new FileMetadata() { AbsoluteUri = "/" + relativePath };
            return fileEntity;
        }
    }
}
