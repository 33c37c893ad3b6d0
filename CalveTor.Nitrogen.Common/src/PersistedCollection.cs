/*
 * Stores objects of one IPersistable type as JSON rows in a SQLite table of PersistedItem records,
 * on a connection for the given path obtained from a database service resolved from the container.
 * Writes wrap each object in a PersistedItem built with the collection's JSON settings, and typed
 * reads deserialize the stored JSON with those same settings, optionally filtered by state or
 * additional identifier or ordered by persist date. Calls that touch the connection lock on it.
 * Failures inside each method's try block go through one helper that either logs them, leaving the
 * method to return a fallback such as an empty list, default or false, or rethrows them, as chosen
 * at construction. The constructor creates the table, so it exists before any other call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Sqlite.Common;
using Newtonsoft.Json;

namespace CalveTor.Nitrogen.Common
{
	/// <summary>
	/// T must be IPersistable so that its Id can be used for lookups, updates and error messages.
	/// </summary>
	public class PersistedCollection<T> where T : IPersistable
	{
		/// <summary>
		/// This is the path given to the database service, and every error message quotes it.
		/// </summary>
		private readonly string _storeFilename;
		private readonly SQLite.SQLiteConnection _db;
		/// <summary>
		/// When true, failures are logged and methods return fallback values; when false, they
		/// propagate to the caller.
		/// </summary>
		private readonly bool _suppressErrors;
        /// <summary>
        /// The same settings are used when building PersistedItem rows and when deserializing them,
        /// so reads match what the writes produced.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSerializerSettings;

		/// <summary>
		/// Uses the helper's default JSON settings and turns error suppression on.
		/// </summary>
		public PersistedCollection(string path) : this(path, null)
		{
		}

        public PersistedCollection(string path, JsonSerializerSettings jsonSerializerSettings, bool suppressErrors = true)
		{
			_storeFilename = path;
			_suppressErrors = suppressErrors;
		    _jsonSerializerSettings = jsonSerializerSettings ?? SerializationHelper.DefaultJsonSerializerSettings();

            // A null connection throws here, outside the suppression helper, so _suppressErrors
            // does not apply to it.
            var dbService = Container.Current.Resolve<IDatabaseService>();
            _db = dbService.GetConnection(_storeFilename);
		    if (_db == null)
		    {
		        throw new Exception("Could not create the Database: " + path);
		    }
            
            // Runs before any query so that every later Table<PersistedItem>() call has a table to
            // read.
            _db.CreateTable<PersistedItem>();
		}

		public IEnumerable<T> Items
		{
			get
			{
				try
				{
					lock (_db)
					{
						// Every row is deserialized inside the lock before the method returns; one
						// row that fails to deserialize fails the whole call, which gives an empty
						// list when errors are suppressed.
						return _db.Table<PersistedItem>().Select(p => SerializationHelper.DeserializeFromJsonWithType<T>(p.SerializedItem, _jsonSerializerSettings)).ToList();
					}
				}
				catch (Exception ex)
				{
					SuppressAndLogErrorOrRethrow("Unable to retrieve " + typeof(T).Name + "s from db " + _storeFilename + ".", ex);
					return new List<T>();
				}
			}
		}

        public T GetItem(Guid id)
		{
			try
			{
				lock (_db)
				{
					var item = _db.Table<PersistedItem>().FirstOrDefault(p => p.Id == id);
					// A missing Id gives default(T), the same value returned after a suppressed
					// error, so callers cannot tell the two cases apart.
					if (item == null) return default(T);

                    return SerializationHelper.DeserializeFromJsonWithType<T>(item.SerializedItem, _jsonSerializerSettings);
				}
			}
			catch (Exception ex)
			{
                SuppressAndLogErrorOrRethrow(string.Format("Unable to fetch item with type {0} and Id {1} from db {2}.", 
                    typeof(T).Name, 
                    id,
                    _storeFilename), 
                    ex);
				return default(T);
			}
		}

        public bool HasItem(Guid id)
		{
			try
			{
				lock (_db)
				{
					return _db.Table<PersistedItem>().Any(p => p.Id == id);
				}
			}
			catch (Exception ex)
			{
				SuppressAndLogErrorOrRethrow(string.Format("Unable to determine if item with type {0} and Id {1} is in db {2}.", 
                    typeof(T).Name,
                    id,
				    _storeFilename), 
                    ex);
				return false;
			}
		}

        public bool HasItem(List<string> states, List<string> additionalIdentifiers)
        {
            try
            {
                lock (_db)
                {
                    // Both conditions must hold on the same row; an empty list on either side
                    // matches nothing and returns false.
                    return _db.Table<PersistedItem>().Any(p => states.Contains(p.State) && additionalIdentifiers.Contains(p.AdditionalIdentifier));
                }
            }
            catch (Exception ex)
            {
                SuppressAndLogErrorOrRethrow("Unable to determine if item with type [" + typeof(T).Name + "] is in db " + _storeFilename + ".", ex);
                return false;
            }
        }

        public bool HasItem(string state, string additionalIdentifier)
        {
            try
            {
                lock (_db)
                {
                    return _db.Table<PersistedItem>().Any(p => state.Equals(p.State) && additionalIdentifier.Equals(p.AdditionalIdentifier));
                }
            }
            catch (Exception ex)
            {
                SuppressAndLogErrorOrRethrow("Unable to determine if item with type [" + typeof(T).Name + "] is in db " + _storeFilename + ".", ex);
                return false;
            }
        }

		public int Count
		{
			get
			{
				// There is no try/catch here, so a database error propagates even when
				// _suppressErrors is true.
				lock (_db)
				{
					return _db.Table<PersistedItem>().Count();
				}
			}
		}

        public Guid AddItem(T item)
        {
            try
            {
                // Serialization happens before the lock is taken, so the lock covers only the
                // insert.
                var pItem = new PersistedItem(item, _jsonSerializerSettings);
                lock (_db)
                {
                    _db.Insert(pItem);
                }

                return pItem.Id;
            }
            catch (Exception ex)
            {
                SuppressAndLogErrorOrRethrow(string.Format("Unable to add {0} with Id {1} to db {2}.", 
                    typeof(T).Name, 
                    item.Id, 
				    _storeFilename), 
				    ex);
                // After a suppressed failure the caller still gets the item's own Id, although no
                // row was written.
                return item.Id;
            }
        }

        public IEnumerable<Guid> AddItems(IEnumerable<T> toAdd)
        {
            try
            {
                // ToList enumerates toAdd once and builds every row before locking; if serializing
                // any item throws, nothing is inserted.
                var pitems = toAdd.Select(item => new PersistedItem(item, _jsonSerializerSettings)).ToList();

                lock (_db)
                {
                    _db.InsertAll(pitems);
                }

                return pitems.Select(p => p.Id);
            }
            catch (Exception ex)
            {
                SuppressAndLogErrorOrRethrow("Unable to add " + typeof(T).Name + "s to db " + _storeFilename + ".", ex);
                // toAdd is enumerated a second time here to produce the fallback Ids.
                return toAdd.Select(x => x.Id);
            }
        }

        /// <summary>
        /// Accepts any IPersistable, not only T; only an existing row with the same Id is changed,
        /// and a missing Id returns false without inserting.
        /// </summary>
        public bool UpdateItem(IPersistable item)
        {
            try
            {
                lock (_db)
                {
					// The lookup, the change and the write all happen under one lock, so no other
					// locked call can run between reading and updating the row.
					var existingDbItem = _db.Table<PersistedItem>().FirstOrDefault(p => p.Id == item.Id);
                    if (existingDbItem == null)
                        return false;

                    existingDbItem.Update(item, _jsonSerializerSettings);

					_db.Update(existingDbItem);
                }
				return true;
            }
			catch (Exception ex)
			{
                SuppressAndLogErrorOrRethrow(string.Format("Unable to update {0} with Id {1} to db {2}.", 
                    typeof(T).Name, 
                    item.Id,
                    _storeFilename), ex);
				return false;
			}
        }

        public bool InsertOrUpdateItem(T item)
        {
            try
            {
                lock (_db)
                {
                    PersistedItem existingDbItem;
                    // A failed lookup is swallowed and treated as no row, so the method falls
                    // through to an insert.
                    try
                    {
                        var guId = item.Id;
                        existingDbItem = _db.Table<PersistedItem>().FirstOrDefault(p => p.Id == guId);
                    }
                    catch
                    {
                        existingDbItem = null;
                    }

                    // Example: an item whose Id already has a row is rewritten in place, while a
                    // new Id gets a fresh PersistedItem inserted.
                    if (existingDbItem != null)
                    {
                        existingDbItem.Update(item, _jsonSerializerSettings);

                        _db.Update(existingDbItem);
                    }
                    else
                        _db.Insert(new PersistedItem(item, _jsonSerializerSettings));
                }
                return true;
            }
            catch (Exception ex)
            {
                SuppressAndLogErrorOrRethrow(string.Format("Unable to update {0} with Id {1} to db {2}.",
                    typeof(T).Name,
                    item.Id,
                     _storeFilename), ex);
                return false;
            }
        }

		public void Clear()
		{
			try
			{
				lock (_db)
				{
					// Dropping and recreating under one lock empties the table and rebuilds it
					// from the PersistedItem mapping; other locked calls never see the table
					// missing.
					_db.DropTable<PersistedItem>();
					_db.CreateTable<PersistedItem>();
				}
			}
			catch (Exception ex)
			{
				SuppressAndLogErrorOrRethrow("Unable to clear " + typeof(T).Name + " table in db " + _storeFilename + ".", ex);
			}
		}

        public void DeleteItems(IEnumerable<Guid> idsToDelete)
        {
            // Each id is deleted in its own call, with its own lock and error handling; with
            // suppression on, a failing id is logged and the rest still run, otherwise the first
            // failure stops the loop.
            foreach (var id in idsToDelete)
            {
                DeleteItem(id);
            }
        }

        public void DeleteItem(Guid id)
		{
			try
			{
				lock (_db)
				{
					// Deletes by primary key; an id with no row affects nothing and raises no
					// error.
					_db.Delete<PersistedItem>(id);
				}
			}
			catch (SQLite.SQLiteException ex)
			{
                SuppressAndLogErrorOrRethrow(string.Format("Unable to delete {0} with Id {1} from db {2}.", 
                    typeof(T).Name, 
                    id,
                    _storeFilename), ex);
			}
            catch (Exception ex)
            {
                SuppressAndLogErrorOrRethrow(string.Format("Unable to delete {0} with Id {1} from db {2}.",
                    typeof(T).Name,
                    id,
                    _storeFilename), ex);
            }
		}

        public IEnumerable<T> GetOldestItems(int count, string state = null)
		{
			try
			{
				lock (_db)
				{
					var query = _db.Table<PersistedItem>();

					// Only null skips the filter; an empty string keeps just the rows whose State
					// is empty, unlike GetItems.
					if (state != null)
						query = query.Where(p => p.State == state);

					// Ascending DatePersisted puts the earliest row first: with count 3 and five
					// rows, the three earliest are deserialized and returned, and count 0 returns
					// an empty list.
					return query.OrderBy(p => p.DatePersisted).Take(count).Select(p => SerializationHelper.DeserializeFromJsonWithType<T>(p.SerializedItem, _jsonSerializerSettings)).ToList();
				}
			}
			catch (Exception ex)
			{
				SuppressAndLogErrorOrRethrow("Unable to retrieve oldest " + typeof(T).Name + "s from db " + _storeFilename, ex);
				return new List<T>();
			}
		}

        public IEnumerable<T> GetLatestItems(int count, string state = null)
		{
			try
			{
				lock (_db)
				{
					var query = _db.Table<PersistedItem>();

					if (state != null)
						query = query.Where(p => p.State == state);

					// Works like GetOldestItems but newest first, so count 1 yields the most
					// recently persisted item.
					return query.OrderByDescending(p => p.DatePersisted).Take(count).Select(p => SerializationHelper.DeserializeFromJsonWithType<T>(p.SerializedItem, _jsonSerializerSettings)).ToList();
				}
			}
			catch (Exception ex)
			{
				SuppressAndLogErrorOrRethrow("Unable to retrieve latest " + typeof(T).Name + "s from db " + _storeFilename + ".", ex);
				return new List<T>();
			}
		}

		public IEnumerable<T> GetItems(string state = null, string additionalIdentifier = null)
		{
			try
			{
				lock (_db)
				{
					var query = _db.Table<PersistedItem>();

					// A null, empty or whitespace value disables its filter; when both values are
					// set, rows must match both.
					if (!string.IsNullOrWhiteSpace(state))
						query = query.Where(p => state.Equals(p.State));

					if (!string.IsNullOrWhiteSpace(additionalIdentifier))
						query = query.Where(p => additionalIdentifier.Equals(p.AdditionalIdentifier));

					return query.Select(p => SerializationHelper.DeserializeFromJsonWithType<T>(p.SerializedItem, _jsonSerializerSettings)).ToList();
				}
			}
			catch (Exception ex)
			{
				SuppressAndLogErrorOrRethrow("Unable to retrieve " + typeof(T).Name + "s from db " + _storeFilename, ex);
				return new List<T>();
			}
		}

		/// <summary>
		/// Every catch block comes through here; when this returns, the caller supplies its own
		/// fallback value.
		/// </summary>
		void SuppressAndLogErrorOrRethrow(string message, Exception ex)
		{
			if (_suppressErrors)
				Logger.LogError(message, ex);
			else
				throw ex;
		}

        /// <summary>
        /// Returns the stored rows as they are, without deserializing, so callers see the raw JSON
        /// and the row metadata.
        /// </summary>
        public IEnumerable<PersistedItem> GetLatestRawItems(int count, string state = null)
        {
            try
            {
                lock (_db)
                {
                    var query = _db.Table<PersistedItem>();

                    if (state != null)
                        query = query.Where(p => p.State == state);

                    // The query is materialised inside the lock, so it runs before another thread
                    // can use the connection and any failure is caught here.
                    return query.OrderByDescending(p => p.DatePersisted).Take(count).ToList();
                }
            }
            catch (Exception ex)
            {
                SuppressAndLogErrorOrRethrow("Unable to retrieve latest " + typeof(T).Name + "s from db " + _storeFilename + ".", ex);
                return new List<PersistedItem>();
            }
        }

        /// <summary>
        /// Returns every matching row, newest first, with no count limit.
        /// </summary>
        public IEnumerable<PersistedItem> GetLatestRawItems(string state = null)
        {
            try
            {
                lock (_db)
                {
                    var query = _db.Table<PersistedItem>();

                    if (state != null)
                        query = query.Where(p => p.State == state);

                    // The query is materialised inside the lock, as above, with no limit on the
                    // number of rows.
                    return query.OrderByDescending(p => p.DatePersisted).ToList();
                }
            }
            catch (Exception ex)
            {
                SuppressAndLogErrorOrRethrow("Unable to retrieve latest " + typeof(T).Name + "s from db " + _storeFilename + ".", ex);
                return new List<PersistedItem>();
            }
        }
	}
}
