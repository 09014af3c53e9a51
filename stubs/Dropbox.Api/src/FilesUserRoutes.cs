/*
 * Stand-in for Dropbox.Api.Files.Routes.FilesUserRoutes of the Dropbox .NET SDK: the file routes of the
 * local-folder service (see LocalStore.cs), over <root>/<account>/files. Paths are "" (the root, for listing)
 * or "/name/..."; they are matched without regard to case, as the service matches them.
 * Uploads are checked against the write mode and written through a temporary file, so a stale revision
 * is a conflict and no reader sees half a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Dropbox.Api.Files.Routes
{
    /// <summary>
    /// The routes on an account's files.
    /// </summary>
    public class FilesUserRoutes
    {
        private readonly DropboxClient _client;

        internal FilesUserRoutes(DropboxClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Reads the metadata of a file or folder.
        /// </summary>
        public Task<Metadata> GetMetadataAsync(string path)
        {
            return LocalStore.Call(() =>
            {
                string files = FilesFolder();
                string full = Resolve(files, path, false);
                if (!File.Exists(full) && !Directory.Exists(full))
                    throw new ApiException<GetMetadataError>("path/not_found/", new GetMetadataError.PathCase { Value = new LookupError { IsNotFound = true } });
                return Describe(files, full);
            });
        }

        /// <summary>
        /// Lists a folder ("" is the root), with its subfolders' entries too when <paramref name="recursive"/>.
        /// The stand-in has no media info, deleted entries, shared members or mounted folders to add.
        /// </summary>
        public Task<ListFolderResult> ListFolderAsync(string path, bool recursive, bool includeMediaInfo, bool includeDeleted, bool includeHasExplicitSharedMembers, bool includeMountedFolders)
        {
            return LocalStore.Call(() =>
            {
                string files = FilesFolder();
                string full = Resolve(files, path, true);
                if (!Directory.Exists(full))
                    throw new ApiException<LookupError>(File.Exists(full) ? "path/not_folder/" : "path/not_found/", new LookupError { IsNotFound = !File.Exists(full) });

                List<Metadata> entries = Directory.EnumerateFileSystemEntries(full, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                    .OrderBy(e => e, StringComparer.OrdinalIgnoreCase)
                    .Select(e => Describe(files, e))
                    .ToList();
                return new ListFolderResult { Entries = entries, Cursor = path };
            });
        }

        /// <summary>
        /// Continues a listing; a listing of the stand-in is whole, so it continues with no entries.
        /// </summary>
        public Task<ListFolderResult> ListFolderContinueAsync(string cursor)
        {
            return Task.FromResult(new ListFolderResult { Entries = new List<Metadata>(), Cursor = cursor });
        }

        /// <summary>
        /// Downloads a file.
        /// </summary>
        public Task<IDownloadResponse<FileMetadata>> DownloadAsync(string path)
        {
            return LocalStore.Call<IDownloadResponse<FileMetadata>>(() =>
            {
                string full = Resolve(FilesFolder(), path, false);
                if (!File.Exists(full))
                    throw new ApiException<LookupError>(Directory.Exists(full) ? "path/not_file/" : "path/not_found/", new LookupError { IsNotFound = !Directory.Exists(full) });
                return new DownloadResponse(File.ReadAllBytes(full));
            });
        }

        /// <summary>
        /// Uploads <paramref name="body"/> to a file under the rule of <paramref name="mode"/> (adding when null).
        /// A write the mode does not allow is a conflict. The stand-in shows no desktop notifications to mute.
        /// </summary>
        public Task<FileMetadata> UploadAsync(string path, WriteMode mode = null, bool muteDesktopNotifications = false, Stream body = null)
        {
            return LocalStore.Call(() =>
            {
                if (body == null)
                    throw new ArgumentNullException("body");
                var content = new MemoryStream();
                body.CopyTo(content);
                string rev = LocalStore.Rev(content.ToArray());

                string account = _client.Account();
                string files = FilesFolder();
                lock (LocalStore.WriteLock)
                {
                    string full = Resolve(files, path, false);
                    string current = File.Exists(full) ? LocalStore.Rev(File.ReadAllBytes(full)) : null;
                    var update = mode as WriteMode.Update;
                    if (Directory.Exists(full) || (update != null ? update.Value != current : current != null && current != rev))
                        throw new ApiException<UploadError>("path/conflict/file/", new UploadError.PathCase { Value = new UploadWriteFailed { Reason = new WriteError { IsConflict = true } } });

                    if (current == null || current != rev)
                    {
                        string temp = Path.Combine(account, "upload-" + Guid.NewGuid().ToString("N") + ".tmp");
                        File.WriteAllBytes(temp, content.ToArray());
                        Directory.CreateDirectory(Path.GetDirectoryName(full));
                        if (current != null)
                            File.Replace(temp, full, null);
                        else
                            File.Move(temp, full);
                    }
                    return (FileMetadata)Describe(files, full);
                }
            });
        }

        /// <summary>
        /// The folder of the account's files (after checking the client's token).
        /// </summary>
        private string FilesFolder()
        {
            string files = Path.Combine(_client.Account(), "files");
            Directory.CreateDirectory(files);
            return files;
        }

        /// <summary>
        /// The local path of a Dropbox path, each part matched to an existing entry without regard to case.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">The path is not a Dropbox path.</exception>
        private static string Resolve(string files, string path, bool rootAllowed)
        {
            if (path == null)
                throw new ArgumentNullException("path");
            if (path.Length == 0 && rootAllowed)
                return files;

            string[] parts = path.Split('/');
            if (parts[0].Length != 0 || parts.Skip(1).Any(p => p.Length == 0 || p == "." || p == ".." || p.IndexOf('\\') >= 0))
                throw new ArgumentOutOfRangeException("path", "Not a Dropbox path: " + path);

            string full = files;
            foreach (string part in parts.Skip(1))
            {
                string match = Directory.Exists(full)
                    ? Directory.EnumerateFileSystemEntries(full).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase))
                    : null;
                full = match ?? Path.Combine(full, part);
            }
            return full;
        }

        /// <summary>
        /// The metadata of an existing local file or folder.
        /// </summary>
        private static Metadata Describe(string files, string full)
        {
            string display = full.Substring(files.Length).Replace(Path.DirectorySeparatorChar, '/');
            if (Directory.Exists(full))
                return new FolderMetadata { Name = Path.GetFileName(full), PathDisplay = display, PathLower = display.ToLowerInvariant() };

            DateTime written = File.GetLastWriteTimeUtc(full);
            return new FileMetadata
            {
                Name = Path.GetFileName(full),
                PathDisplay = display,
                PathLower = display.ToLowerInvariant(),
                Size = (ulong)new FileInfo(full).Length,
                ServerModified = new DateTime(written.Ticks - written.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc),
                Rev = LocalStore.Rev(File.ReadAllBytes(full))
            };
        }

        /// <summary>
        /// A downloaded file's content.
        /// </summary>
        private sealed class DownloadResponse : IDownloadResponse<FileMetadata>
        {
            private readonly byte[] _content;

            internal DownloadResponse(byte[] content)
            {
                _content = content;
            }

            public Task<byte[]> GetContentAsByteArrayAsync() => Task.FromResult(_content);

            public void Dispose()
            {
            }
        }
    }
}
