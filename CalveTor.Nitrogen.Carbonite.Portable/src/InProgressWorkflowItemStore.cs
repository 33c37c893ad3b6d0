using System;
using System.Linq;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Common.Data.Container;
using SQLite;
using CalveTor.Nitrogen.Sqlite.Common;

namespace CalveTor.Nitrogen.Carbonite.Portable
{
    /// <summary>
    /// In progress workflow item store.
    /// </summary>
    internal class InProgressWorkflowItemStore
    {
        /// <summary>
        /// The store filename.
        /// </summary>
        private readonly string _storeFilename;

        /// <summary>
        /// The db.
        /// </summary>
        private readonly SQLiteConnection _db;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalveTor.Nitrogen.Carbonite.Portable.InProgressWorkflowItemStore"/> class.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <exception cref="System.Exception">Thrown when a system error has occurred. Inner Exception of type System.Exception </exception>
        internal InProgressWorkflowItemStore(string path)
        {
            _storeFilename = path;

            var dbService = Container.Current.Resolve<IDatabaseService>();

            // A null connection is checked below, but an exception thrown by GetConnection passes
            // straight to the caller.
            _db = dbService.GetConnection(_storeFilename);

            if (_db == null)
            {
                throw new Exception("Could not create the Database: " + path);
            }

            // create the tables

            _db.CreateTable<InProgressCarbonWorkflowItem>();
        }

        /// <summary>
        /// Gets the in progress workflow.
        /// </summary>
        /// <returns>The in progress workflow.</returns>
        /// <param name="modelPackageId">Model package identifier.</param>
        /// <param name="workflowInitiationName">Workflow initiation name.</param>
        internal InProgressCarbonWorkflowItem GetInProgressWorkflow(Guid modelPackageId, string workflowInitiationName)
        {
            // Every method locks on the shared connection, so reads and writes from different
            // threads run one at a time.
            lock (_db)
            {
				// Returns the first match only; nothing here prevents several rows with the same
				// package and initiation name.
				return _db.Table<InProgressCarbonWorkflowItem>().FirstOrDefault(p => p.ModelPackageId == modelPackageId && p.WorkflowInitiationName.Equals(workflowInitiationName));
            }
        }

        /// <summary>
        /// Determines whether this instance has item the specified modelPackageId workflowInitiationName.
        /// </summary>
        /// <returns><c>true</c> if this instance has item the specified modelPackageId workflowInitiationName; otherwise, <c>false</c>.</returns>
        /// <param name="modelPackageId">Model package identifier.</param>
        /// <param name="workflowInitiationName">Workflow initiation name.</param>
        internal bool HasItem(Guid modelPackageId, string workflowInitiationName)
        {
            lock (_db)
            {
				// Equals must be one of the string methods SQLite-net can turn into SQL for this
				// lambda.
				return _db.Table<InProgressCarbonWorkflowItem>().Any(p => p.ModelPackageId == modelPackageId && p.WorkflowInitiationName.Equals(workflowInitiationName));
            }
        }

        /// <summary>
        /// Gets the in progress workflow.
        /// </summary>
        /// <returns>The in progress workflow.</returns>
        /// <param name="workflowInstanceId">Workflow instance identifier.</param>
        internal InProgressCarbonWorkflowItem GetInProgressWorkflow(Guid workflowInstanceId)
        {
            lock (_db)
            {
				return _db.Table<InProgressCarbonWorkflowItem>().FirstOrDefault(p => p.WorkflowInstanceId == workflowInstanceId);
            }
        }

        /// <summary>
        /// Determines whether this instance has item the specified workflowInstanceId.
        /// </summary>
        /// <returns><c>true</c> if this instance has item the specified workflowInstanceId; otherwise, <c>false</c>.</returns>
        /// <param name="workflowInstanceId">Workflow instance identifier.</param>
		internal bool HasItem(Guid workflowInstanceId)
        {
            lock (_db)
            {
				return _db.Table<InProgressCarbonWorkflowItem>().Any(p => p.WorkflowInstanceId == workflowInstanceId);
            }
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="item">Item.</param>
        internal void AddItem(InProgressCarbonWorkflowItem item)
        {
            lock (_db)
            {
                _db.Insert(item);
            }
        }

        /// <summary>
        /// Updates the item.
        /// </summary>
        /// <param name="workflowInstanceId">Workflow instance identifier.</param>
        /// <param name="incompleteWorkflowInstanceStateJson">Incomplete workflow instance state json.</param>
        /// <exception cref="System.Exception">Thrown when a system error has occurred. Inner Exception of type System.Exception </exception>
        internal void UpdateItem(Guid workflowInstanceId, string incompleteWorkflowInstanceStateJson)
        {
            lock (_db)
            {
                var item = _db.Table<InProgressCarbonWorkflowItem>().FirstOrDefault(p => p.WorkflowInstanceId == workflowInstanceId);

                if (item == null)
                {
                    // Updating an unknown instance throws instead of inserting; use
                    // InsertOrUpdateItem when the row may not exist.
                    throw new Exception(string.Format("InProgressCarbonWorkflowItem not found for {0}", workflowInstanceId));
                }

                item.IncompleteWorkflowInstanceStateJson = incompleteWorkflowInstanceStateJson;
                _db.Update(item);
            }
        }

        /// <summary>
        /// Inserts the or update item.
        /// </summary>
        /// <param name="meta">Meta.</param>
        /// <param name="incompleteWorkflowInstanceStateJson">Incomplete workflow instance state json.</param>
        internal void InsertOrUpdateItem(CarbonWorkflowItemMeta meta, string incompleteWorkflowInstanceStateJson)
        {
            lock (_db)
            {
				var item = _db.Table<InProgressCarbonWorkflowItem>().FirstOrDefault(p => p.WorkflowInstanceId == meta.WorkflowInstanceId);

				if (item != null)
                {
                    item.IncompleteWorkflowInstanceStateJson = incompleteWorkflowInstanceStateJson;
					
					_db.Update(item);
                }
                else
                {
					var newItem = new InProgressCarbonWorkflowItem(meta);
					newItem.IncompleteWorkflowInstanceStateJson = incompleteWorkflowInstanceStateJson;
                    // AddItem takes the same lock again; Monitor locks are re-entrant, so this
                    // thread does not deadlock.
                    AddItem(newItem);
                }
            }
        }

        /// <summary>
        /// Deletes the item.
        /// </summary>
        /// <param name="workflowInstanceId">Workflow instance identifier.</param>
        internal void DeleteItem(Guid workflowInstanceId)
        {
            lock (_db)
            {
                // Delete by key depends on WorkflowInstanceId being the table's primary key;
                // deleting an id that is not stored does nothing.
                _db.Delete<InProgressCarbonWorkflowItem>(workflowInstanceId);
            }
        }

        /// <summary>
        /// Deletes the items.
        /// </summary>
        /// <param name="modelPackageId">Model package identifier.</param>
        /// <param name="workflowInitiationName">Workflow initiation name.</param>
        public void DeleteItems(Guid modelPackageId, string workflowInitiationName)
        {
            lock (_db)
            {
				// ToList loads the matches first, so rows are deleted one at a time while no query
				// is still reading the table.
				foreach (var i in _db.Table<InProgressCarbonWorkflowItem>().Where(p => p.ModelPackageId == modelPackageId && p.WorkflowInitiationName == workflowInitiationName).ToList())
				{
					_db.Delete<InProgressCarbonWorkflowItem>(i.WorkflowInstanceId);
				}
            }
        }
    }
}
