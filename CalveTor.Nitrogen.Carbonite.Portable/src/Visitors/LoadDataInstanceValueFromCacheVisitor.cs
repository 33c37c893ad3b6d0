/*
 * Reads a cached JSON value for a data instance from application storage, stores it on that
 * instance, and returns whether the cached value can be used. The constructor fixes the file name
 * and reads the file's last modified date once, so every later visit judges freshness against that
 * single snapshot. Each Visit overload picks the type to deserialise into and calls LoadFromCache.
 * LoadFromCache assigns the value, handles failures and finally asks IsFileStillValid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Carbon;
using CalveTor.Carbon.Data;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;

namespace CalveTor.Nitrogen.Carbonite.Portable.Visitors
{
    internal class LoadDataInstanceValueFromCacheVisitor : CarbonVisitor<bool>
    {
        private readonly DataInstance _dataInstance;
        private readonly string _inputParametersKey;
        private readonly string _userId;
        private readonly string _fileName;
        private readonly IFileService _fileService;
        private readonly TimeSpan _validFor;
        /// <summary>
        /// Null when the file service reports no date; IsFileStillValid then treats the cache as
        /// unusable.
        /// </summary>
        private DateTimeOffset? _fileModifiedDate;

        public LoadDataInstanceValueFromCacheVisitor(DataInstance dataInstance, string inputParametersKey, string sucjectId)
        {
            _dataInstance = dataInstance;
            _inputParametersKey = inputParametersKey;
	        _userId = sucjectId;
			
            _fileName = CacheHelper.BuildFileName(dataInstance.Data.DomainInstanceId, dataInstance.Data.CacheInstruction.PerUser, _inputParametersKey, _userId);

            _fileService = Container.Current.Resolve<IFileService>();

            // Seconds are always zero; for example, Days 1, Hours 2 and Minutes 30 give a lifetime
            // of 1 day 2 hours 30 minutes.
            _validFor = new TimeSpan(dataInstance.Data.CacheInstruction.Days, dataInstance.Data.CacheInstruction.Hours, dataInstance.Data.CacheInstruction.Minutes, 0);

            _fileModifiedDate = _fileService.GetLastModifiedDate(_fileName, StorageLocation.ApplicationData);
        }

        public override bool Visit(ListReturnValue carbonObject)
        {
            // LoadFromCache assigns the value to the instance before the emptiness check below, so
            // an empty dictionary stays on the instance even though false is returned.
            var loaded = LoadFromCache<DictionaryMessage>();

            var dictionaryMessage = _dataInstance.Value as DictionaryMessage;

            if (dictionaryMessage != null && !dictionaryMessage.Values.Any())
            {
                // .. an empty list in the cache is not treated as a loaded value
                return false;
            }
            
            return loaded;
        }

        public override bool Visit(BooleanReturnValue carbonObject)
        {
            return LoadFromCache<bool>();
        }

        public override bool Visit(FreeStringReturnValue carbonObject)
        {
            return LoadFromCache<string>();
        }

        public override bool Visit(SelectionReturnValue carbonObject)
        {
            // A false here makes a second read of the same file as a plain string, whether the
            // first attempt failed to parse or the file had expired.
            var selectionLoaded = LoadFromCache<KeyValuePair<string, string>>();
            if (selectionLoaded)
            {
                return true;
            }

            return LoadFromCache<string>();
        }

        public override bool Visit(VehicleDamageReturnValue carbonObject)
        {
            return LoadFromCache<VehicleDamageData>();
        }

        private bool LoadFromCache<T>()
        {
            try
            {
                var json = _fileService.ReadAllText(_fileName, StorageLocation.ApplicationData);
                var value = JsonConvert.DeserializeObject<T>(json);

                // The value is assigned before any validity check, so a stale but readable value
                // is still left on the instance when false is returned.
                _dataInstance.Value = value;

                if (_dataInstance.Value == null)
                {
                    return false;
                }
            }
            catch (JsonSerializationException jex)
            {
                // Serialisation errors leave the file in place, unlike the general catch below.
                Logger.LogWarning($"Could not deserialise cache file {_fileName}", jex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                // .. this means the deserialisation didn't work. 

                // .. either way, it's safer to return false;
                return false;
            }
            catch (Exception ex)
            {
                // Any other exception from reading or deserialising also tries to remove the file,
                // so the next load starts without it.
                Logger.LogWarning($"Could not deserialise cache file {_fileName}", ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                // .. failed deserialising?

                AttemptToDeleteFile();

                return false;
            }

            bool valid = IsFileStillValid();
            
            // .. return whether or not the cached object is still valid
            return valid;
        }

        private void AttemptToDeleteFile()
        {
            // .. try to clear out the corrupted cache file
            try
            {
                // ..try to remove it anyway
                _fileService.Delete(_fileName, StorageLocation.ApplicationData);
            }
            catch (Exception ex)
            {
                // Delete failures are only logged and never reach the caller.
                Logger.LogException(_fileName, ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
        }

        private bool IsFileStillValid()
        {
            if (_fileModifiedDate == null)
            {
                return false;
            }

            if (_dataInstance.Data.CacheInstruction.RefreshMode == CacheRefreshMode.OnInterval)
            {
                // Example: a file modified at 10:00 with a 30 minute lifetime is rejected once the
                // clock passes 10:30. Other refresh modes accept any file that has a modified
                // date.
                if (_fileModifiedDate.Value.Add(_validFor) < DateTimeOffset.Now)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
