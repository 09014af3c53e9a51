/*
 * Stand-in for the file types of the Dropbox .NET SDK (Dropbox.Api.Files): metadata, listings, write modes
 * and the errors of the file routes of the local-folder service (see LocalStore.cs and FilesUserRoutes.cs).
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dropbox.Api.Files
{
    /// <summary>
    /// An entry of an account: a file or a folder. The stand-in keeps no deleted entries.
    /// </summary>
    public class Metadata
    {
        public string Name { get; internal set; }
        public string PathLower { get; internal set; }
        public string PathDisplay { get; internal set; }
        public bool IsFile => this is FileMetadata;
        public bool IsFolder => this is FolderMetadata;
        public bool IsDeleted => false;
        public FileMetadata AsFile => this as FileMetadata;
    }

    /// <summary>
    /// A file: its size, when the service last wrote it (UTC) and its revision.
    /// </summary>
    public class FileMetadata : Metadata
    {
        public ulong Size { get; internal set; }
        public DateTime ServerModified { get; internal set; }
        public string Rev { get; internal set; }
    }

    /// <summary>
    /// A folder.
    /// </summary>
    public class FolderMetadata : Metadata
    {
    }

    /// <summary>
    /// The entries of a folder (all of them in one answer, so none is left for the cursor to continue).
    /// </summary>
    public class ListFolderResult
    {
        public IList<Metadata> Entries { get; internal set; }
        public string Cursor { get; internal set; }
        public bool HasMore => false;
    }

    /// <summary>
    /// Why a path could not be read: not found, or not of the kind asked for.
    /// The SDK wraps it in an error of each route; the stand-in gives it as it is where 002 names no such error.
    /// </summary>
    public class LookupError
    {
        public bool IsNotFound { get; internal set; }
    }

    /// <summary>
    /// Why the metadata of a path could not be read.
    /// </summary>
    public class GetMetadataError
    {
        public bool IsPath => this is PathCase;
        public PathCase AsPath => this as PathCase;

        /// <summary>
        /// The path could not be looked up.
        /// </summary>
        public sealed class PathCase : GetMetadataError
        {
            public LookupError Value { get; internal set; }
        }
    }

    /// <summary>
    /// Why a write failed.
    /// </summary>
    public class WriteError
    {
        public bool IsConflict { get; internal set; }
    }

    /// <summary>
    /// A write to a path failed.
    /// </summary>
    public class UploadWriteFailed
    {
        public WriteError Reason { get; internal set; }
    }

    /// <summary>
    /// Why an upload failed.
    /// </summary>
    public class UploadError
    {
        public bool IsPath => this is PathCase;
        public PathCase AsPath => this as PathCase;

        /// <summary>
        /// The write to the path failed.
        /// </summary>
        public sealed class PathCase : UploadError
        {
            public UploadWriteFailed Value { get; internal set; }
        }
    }

    /// <summary>
    /// How an upload treats a file already at the path.
    /// </summary>
    public class WriteMode
    {
        private WriteMode()
        {
        }

        /// <summary>
        /// Adds a new file: a different file already at the path is a conflict (the same content is left as it is).
        /// </summary>
        public sealed class Add : WriteMode
        {
            public static readonly Add Instance = new Add();

            private Add()
            {
            }
        }

        /// <summary>
        /// Replaces the file of revision <see cref="Value"/>: any other revision at the path, or none, is a conflict.
        /// </summary>
        public sealed class Update : WriteMode
        {
            public Update(string value)
            {
                Value = value;
            }

            public string Value { get; }
        }
    }
}

namespace Dropbox.Api
{
    /// <summary>
    /// The answer of a download: the file's content.
    /// </summary>
    public interface IDownloadResponse<TResponse> : IDisposable
    {
        Task<byte[]> GetContentAsByteArrayAsync();
    }
}
