/*
 * Platform file access: paths, text, XML serialization, deserialization, streams, image streams,
 * file search, modification dates, directories and moves. Every member that takes a
 * StorageLocation defaults it to ApplicationData, so a bare file name resolves there. Many
 * operations come as sync and async pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface IFilePlatformService
	{
		string GetPath(string fileName, StorageLocation location = StorageLocation.ApplicationData);

		string ReadAllText(string fileName, StorageLocation location = StorageLocation.ApplicationData);

		void WriteAllText(string fileName, string data, StorageLocation location = StorageLocation.ApplicationData);

		Task WriteAllTextAsync(string fileName, string data, StorageLocation location = StorageLocation.ApplicationData);

		void Delete(string fileName, StorageLocation location = StorageLocation.ApplicationData);

		bool FileExists(string fileName, StorageLocation location = StorageLocation.ApplicationData);

		void SerializeToXmlFile<T>(string fileName, T data, StorageLocation location = StorageLocation.ApplicationData);

		Task SerializeToXmlFileAsync<T>(string fileName, T data, StorageLocation location = StorageLocation.ApplicationData);

		T DeserializeFromFile<T>(string fileName, StorageLocation location = StorageLocation.ApplicationData);

		/// <summary>
		/// Takes no StorageLocation, unlike the file reads around it.
		/// </summary>
		Task<Stream> GetResourceFileStream(string fileName);

		Task<Stream> ReadAsStreamAsync(string fileName, StorageLocation location = StorageLocation.ApplicationData);

		Task<ICollection<string>> FindFilesAsync(string pattern, StorageLocation location = StorageLocation.ApplicationData);

		ICollection<string> FindFiles(string pattern, StorageLocation location = StorageLocation.ApplicationData);

		void WriteImageStream(string fileName, Stream data, StorageLocation location = StorageLocation.ApplicationData);

		Task WriteImageStreamAsync(string fileName, Stream data, StorageLocation location = StorageLocation.ApplicationData);

		Stream ReadAsStream(string fileName, StorageLocation location = StorageLocation.ApplicationData);

		/// <summary>
		/// Returns a nullable date, so callers must handle the case of no value.
		/// </summary>
		DateTimeOffset? GetLastModifiedDate(string fileName, StorageLocation location = StorageLocation.ApplicationData);

		/// <summary>
		/// Directory creation and moves take paths directly, with no StorageLocation.
		/// </summary>
		void EnsureDirectoryExist(string directory);

		void Move(string sourcePath, string destinationPath);
	}
}
