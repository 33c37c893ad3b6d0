using System;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;


namespace CalveTor.Nitrogen.Common
{
    /// <summary>
    /// A store for a specific item. 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class LocalItemDataStore<T> where T : class, new()
    {
        #region Fields

        /// <summary>
        /// The backing field for the item.
        /// </summary>
        private T _item;

        private readonly IFileService _fileService;

        private readonly string _fileName;

        private readonly object _storeLock = new object();

        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName"></param>
        public LocalItemDataStore(string fileName)
        {
            // The file always lives in ApplicationData and is always XML; this store has no
            // serialization choice.
            _fileName = fileName;

            _fileService = Container.Current.Resolve<IFileService>();

            // A missing or unreadable file leaves a fresh default instance, which the new()
            // constraint makes possible.
            Initialize();
        }

        /// <summary>
        /// Get the item.
        /// </summary>
        /// <returns></returns>
        public T Item
        {
            get { return _item; }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            lock (_storeLock)
            {
                // Item is therefore never null after construction, only after DeleteItem.
                _item = Load() ?? new T();
            }
        }

        /// <summary>
        /// Sets the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void SetItem(T item)
        {
            lock (_storeLock)
            {
                _item = item;
                // Each set is persisted straight away, while still holding the lock.
                Save();
            }
        }

        /// <summary>
        /// Deletes the item.
        /// </summary>
        public void DeleteItem()
        {
            lock (_storeLock)
            {
                // After this, Item returns null until SetItem is called; the default instance is
                // not recreated.
                _item = null;
                DeleteStore();
            }
        }

        /// <summary>
        /// Deletes the store.
        /// </summary>
        private void DeleteStore()
        {
            try
            {
                _fileService.Delete(_fileName, StorageLocation.ApplicationData);
            }
            catch (Exception ex)
            {
                // A failed delete is only logged, so the file can remain on disk and come back on
                // the next construction.
                Logger.LogException(_fileName, ex);
            }
        }

        /// <summary>
        /// Loads the data store.
        /// </summary>
        /// <returns></returns>
        public T Load()
        {
            T value = null;
            try
            {
                // Load takes no lock and returns a freshly read value without changing Item.
                value = _fileService.DeserializeFromFile<T>(_fileName, StorageLocation.ApplicationData);
            }
            catch (Exception ex)
            {
                Logger.LogException(_fileName, ex);
            }
            return value;
        }

        /// <summary>
        /// Saves the data store to disk.
        /// </summary>
        public void Save()
        {
            try
            {
                _fileService.SerializeToXmlFile(_fileName, _item, StorageLocation.ApplicationData);
            }
            catch (Exception ex)
            {
                Logger.LogException(_fileName, ex);
            }
        }
    }
}
