/*
 * Writes a data instance's current value as JSON to its cache file in application storage, where
 * the load visitor can read it back. The constructor builds the file name with the same helper and
 * the same arguments as the loader, so both visitors use the same file. Each Visit overload casts
 * the value to the type expected for its return-value kind. It then hands that value to
 * PersistToCache, which serialises it and writes it out.
 */
using Newtonsoft.Json;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Carbon;
using CalveTor.Carbon.Data;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using System.Collections.Generic;

namespace CalveTor.Nitrogen.Carbonite.Portable.Visitors
{
    internal class PersistDataInstanceValueToCacheVisitor : CarbonVisitor
    {
        private readonly DataInstance _dataInstance;
        private readonly string _inputParametersKey;
        private readonly string _userId;
        private readonly string _fileName;
        private readonly IFileService _fileService;

        public PersistDataInstanceValueToCacheVisitor(DataInstance dataInstance, string inputParametersKey, string userId)
        {
            _dataInstance = dataInstance;
            _inputParametersKey = inputParametersKey;
            _userId = userId;

            _fileName = CacheHelper.BuildFileName(dataInstance.Data.DomainInstanceId, dataInstance.Data.CacheInstruction.PerUser, _inputParametersKey, _userId);

            _fileService = Container.Current.Resolve<IFileService>();
        }

        public override void Visit(ListReturnValue carbonObject)
        {
            var dictionary = _dataInstance.Value as DictionaryMessage;
            // Null or non-dictionary values are skipped, and any existing file is left untouched.
            if (dictionary == null) { return; }

            PersistToCache(dictionary);
        }

        public override void Visit(BooleanReturnValue carbonObject)
        {
            // Unboxing throws when the value is null or not a bool, and nothing here catches it.
            var value = (bool)_dataInstance.Value;
            PersistToCache(value);
        }

        public override void Visit(FreeStringReturnValue carbonObject)
        {
            var value = (string)_dataInstance.Value;
            PersistToCache(value);
        }

        public override void Visit(SelectionReturnValue carbonObject)
        {
            // Strings are stored as a JSON string; anything else must unbox to a key/value pair.
            // The loader tries the pair shape first, then the string.
            var s = _dataInstance.Value as string;

            if (s != null)
            {
                PersistToCache(s);
            }
            else
            {
                var value = (KeyValuePair<string, string>)_dataInstance.Value;
                PersistToCache(value);
            }
        }

        public override void Visit(VehicleDamageDataItem carbonObject)
        {
            // Both vehicle damage visits store the same VehicleDamageData shape; a value of any
            // other type makes the cast throw.
            var value = (VehicleDamageData)_dataInstance.Value;
            PersistToCache(value);
        }

        public override void Visit(VehicleDamageReturnValue carbonObject)
        {
            var value = (VehicleDamageData)_dataInstance.Value;
            PersistToCache(value);
        }

        private void PersistToCache<T>(T value)
        {
            var json = JsonConvert.SerializeObject(value);

            _fileService.WriteAllText(_fileName, json, StorageLocation.ApplicationData);
        }
    }
}
