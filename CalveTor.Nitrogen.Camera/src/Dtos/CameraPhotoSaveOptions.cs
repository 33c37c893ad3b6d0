/*
 * Describes where a captured photo is saved, joining an optional directory with a required file
 * name.
 */
using System;
using System.IO;

namespace CalveTor.Nitrogen.Camera.Dtos
{
    public class CameraPhotoSaveOptions
    {
        public string Directory { get; set; }
        public string Filename { get; set; }

        /// <summary>
        /// Throws when Filename is null or empty; with no Directory the bare name is returned,
        /// otherwise Path.Combine joins them, e.g. Photos and Photo.jpg.
        /// </summary>
        public string FullPath
        {
            get
            {
                if (string.IsNullOrEmpty(Filename))
                    throw new ArgumentNullException("FileName");

                return
                    string.IsNullOrEmpty(Directory)
                        ? Filename
                        : Path.Combine(Directory, Filename);
            }
        }

        public static CameraPhotoSaveOptions Default
        {
            get { return new CameraPhotoSaveOptions {Directory = "Photos", Filename = "Photo.jpg"}; }
        }
    }
}
