using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;

namespace CalveTor.Nitrogen.Common
{
    /// <summary>
    /// Data Store designed to hold a collection of items.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class LocalCollectionDataStore<T>
    {
        #region Fields

        /// <summary>
        /// The backing field for filename.
        /// File will be Saved In ApplicationData.
        /// </summary>
        protected string StoreFilename;

        /// <summary>
        /// How this collection is serialized.
        /// Xml by default.
        /// </summary>
        private readonly SerializationType _serializationType;

        /// <summary>
        /// The store lock
        /// </summary>
        private readonly object _storeLock = new object();

        /// <summary>
        /// The underlying store.
        /// </summary>
        private ICollection<T> _store;

        /// <summary>
        /// The file service.
        /// </summary>
        private readonly IFileService _fileService;

        /// <summary>
        /// Whether the last read of the store file failed.
        /// </summary>
        private bool _loadFailed;

        #endregion

        /// <summary>
        /// Data Store designed to hold a collection of items.
        /// </summary>
        /// <param name="storeFilename">The filename to store the data store.</param>
        /// <param name="serializationType">The serialization type.</param>
        public LocalCollectionDataStore(string storeFilename, SerializationType serializationType = SerializationType.Xml)
        {
            // Kept protected so derived stores can read or change the file name; every later load
            // and save resolves it against ApplicationData.
            StoreFilename = storeFilename;
            _serializationType = serializationType;

            // The file service comes from the shared container, so IFileService must be registered
            // before any store is built, or this constructor fails.
            _fileService = Container.Current.Resolve<IFileService>();

            // The file is read once, here; after that the in-memory collection is the source of
            // truth until Load is called again.
            InitStore();
        }

        /// <summary>
        /// Imports data from another store.
        /// </summary>
        /// <param name="storefileName">The storefile filename.</param>
        /// <param name="serializationType">The serialization type.</param>
        /// <param name="deleteFileAfterImport">if set to <c>true</c> delete file after import.</param>
        public void ImportStore(string storefileName, SerializationType serializationType, bool deleteFileAfterImport = true)
        {
            // A second store over the incoming file loads that file in its own constructor, which
            // is the read step of the import.
            var incomingStore = new LocalCollectionDataStore<T>(storefileName, serializationType);

            // All imported items are added under one lock and written with a single save, not one
            // save per item.
            AddItems(incomingStore.Items);

            // The delete is not wrapped in a try, so a failure to delete reaches the caller even
            // though the items have already been merged.
            if (deleteFileAfterImport && !incomingStore._loadFailed)
            {
                _fileService.Delete(storefileName, StorageLocation.ApplicationData);
            }
        }

        /// <summary>
        /// Initializes the store.
        /// </summary>
        private void InitStore()
        {
            lock (_storeLock)
            {
                // The store is never left null, so callers never need to check whether one was
                // loaded.
                _store = LoadStore() ?? new List<T>();
            }
        }

        /// <summary>
        /// Gets list of all items in store.
        /// This is a copy of the list, NOT a reference.
        /// This will not force a LOAD of the local collection data store.
        /// </summary>
        public IEnumerable<T> Items
        {
            // Returns a snapshot, so callers can enumerate while other threads add or remove items
            // without hitting a modified-collection error.
            get { return _store.ToList(); }
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void AddItem(T item)
        {
            lock (_storeLock)
            {
                _store.Add(item);

                // Every change rewrites the whole file, so the cost of each add grows with the
                // size of the collection.
                SaveStore();
            }
        }

        /// <summary>
        /// Adds the items.
        /// </summary>
        /// <param name="toAdd">To add.</param>
        public void AddItems(IEnumerable<T> toAdd)
        {
            lock (_storeLock)
            {
                // Duplicates are kept, because the backing collection is a List and adds do no
                // equality check.
                foreach (var item in toAdd)
                {
                    _store.Add(item);
                }

                SaveStore();
            }
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            lock (_storeLock)
            {
                _store.Clear();

                SaveStore();
            }
        }

        /// <summary>
        /// Deletes the items.
        /// </summary>
        /// <param name="toDelete">To delete.</param>
        public void DeleteItems(IEnumerable<T> toDelete)
        {
            lock (_storeLock)
            {
                foreach (var item in toDelete)
                {
                    // Remove uses the item type's equality and drops only the first match; items
                    // not found are ignored silently.
                    _store.Remove(item);
                }

                SaveStore();
            }
        }

        /// <summary>
        /// Deletes the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void DeleteItem(T item)
        {
            lock (_storeLock)
            {
                _store.Remove(item);

                SaveStore();
            }
        }

        /// <summary>
        /// Loads the store.
        /// </summary>
        /// <returns></returns>
        private ICollection<T> LoadStore()
        {
            List<T> value = null;
            _loadFailed = false;

            try
            {
                // A missing file is not an error and yields an empty list, which is the normal
                // first-run case.
                if (_fileService.FileExists(StoreFilename, StorageLocation.ApplicationData))
                {
                    // XML goes through the file service's own deserializer, while every other type
                    // is read as text and handed to the JSON helper together with the
                    // serialization type.
                    if (_serializationType == SerializationType.Xml)
                    {
                        value = _fileService.DeserializeFromFile<List<T>>(StoreFilename, StorageLocation.ApplicationData);
                    }
                    else
                    {
                        var jsonString = _fileService.ReadAllText(StoreFilename, StorageLocation.ApplicationData);
                        value = SerializationHelper.DeserializeFromJsonWithType<List<T>>(jsonString, _serializationType);
                    }
                }
            }
            catch (Exception ex)
            {
                // A corrupt or unreadable file is logged and treated as empty; the next save reads
                // it once more and replaces it with only what is in memory if it still fails.
                _loadFailed = true;
                Logger.LogException(StoreFilename, ex);
            }

            // Never returns null, which lets Load assign the result straight to the store.
            return value ?? Enumerable.Empty<T>().ToList();
        }

        /// <summary>
        /// Saves the store.
        /// </summary>
        private void SaveStore()
        {
            try
            {
                // A store whose file could not be read reads it again first and keeps its items,
                // so a passing read failure does not let this save overwrite them.
                if (_loadFailed)
                {
                    _store = LoadStore().Concat(_store).ToList();
                }

                // first convert our ICollecction to a List.
                var castedList = _store.ToList();

                // The format chosen here must match the one LoadStore reads, or a later load logs
                // an error and starts from empty.
                if (_serializationType == SerializationType.Xml)
                {
                    _fileService.SerializeToXmlFile(StoreFilename, castedList, StorageLocation.ApplicationData);
                }
                else
                {
                    var jsonString = SerializationHelper.SerializeToJsonWithType(castedList, _serializationType);
                    _fileService.WriteAllText(StoreFilename, jsonString, StorageLocation.ApplicationData);
                }

                // The file now holds what is in memory, so the next save need not read it again.
                _loadFailed = false;
            }
            catch (Exception ex)
            {
                // Save failures are only logged, so callers are not told when memory and disk
                // drift apart.
                Logger.LogException(StoreFilename, ex);
            }
        }


        /// <summary>
        /// Saves this instance.
        /// </summary>
        public void Save()
        {
            lock (_storeLock)
            {
                SaveStore();
            }
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        public void Load()
        {
            lock (_storeLock)
            {
                // Replaces any unsaved in-memory changes with the file contents.
                _store = LoadStore();
            }
        }
    }
}
