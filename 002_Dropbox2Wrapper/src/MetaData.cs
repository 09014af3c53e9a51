/*
 * Flattens an SDK Metadata entry into a simple object. Size, revision and modification time are
 * filled only for files, and Extension is derived from Name on each read.
 */
using System;

namespace Dropbox2Wrapper
{
    public class MetaData
    {
        public ulong Bytes { get; set; }
        public DateTime Modified  { get; set; }
        public string Name  { get; set; }
        public string Path  { get; set; }
        public string DisplayPath  { get; set; }
        public bool Is_Dir { get; set; }
        public bool Is_Deleted { get; set; }
        public string Extension
        {
            get
            {
                // Extension includes the dot and text after the last dot. For example,
                // "report.v2.pdf" gives ".pdf", while folders and names without a dot give empty.
                if (string.IsNullOrEmpty(this.Name))
                    return string.Empty;

                if (this.Name.LastIndexOf(".") == -1)
                    return string.Empty;

                if (!this.Is_Dir)
                    return this.Name.Substring(this.Name.LastIndexOf("."));
                else
                    return string.Empty;
            }
        }
        public string Size { get; set; }
        public string Rev { get; set; }

        public MetaData()
        {

        }

        public MetaData(Dropbox.Api.Files.Metadata dbMetaData)
        {
            this.Is_Dir = dbMetaData.IsFolder;
            this.Is_Deleted = dbMetaData.IsDeleted;
            this.Name = dbMetaData.Name;
            // Path is the lower-cased path, and DisplayPath keeps the original casing.
            this.Path = dbMetaData.PathLower;
            this.DisplayPath = dbMetaData.PathDisplay;

            // Folders and deleted entries keep the defaults: Bytes 0, Modified DateTime.MinValue,
            // Rev null.
            if (dbMetaData.IsFile)
            {
                var fileMetaData = dbMetaData.AsFile;
                this.Bytes = fileMetaData.Size;
                this.Modified = fileMetaData.ServerModified;
                this.Rev = fileMetaData.Rev;
            }
        }
    }
}
