/*
 * Reads and writes a tree of setup keys whose values are stored as text tagged with a
 * SetupKeyValueType. Each key is found by walking through the DAO from a synthetic root with id 0,
 * one name per level. Reads go through the cache, which runs that walk only on a miss. Writes
 * convert the value to text, save the entity and then overwrite the cache entry, and listing
 * children also fills the cache for each child. Values that are read back are processed and then
 * converted to the requested type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Ardalis.GuardClauses;
using CoreService.Database.Contract.Setup;
using CoreService.Utils.Contract;
using log4net;

namespace CoreService.Database.Setup
{
    public class SetupService : ISetupService
    {
        private static readonly ILog Logger = CoreLogManager.GetLogger(typeof(SetupService));

        private readonly ISetupDao _setupDao;
        private readonly ISetupKeyValueProcessor _setupKeyValueProcessor;

        private readonly ISetupCache _setupCache;

        public SetupService(ISetupCache setupCache, ISetupDao setupDao, ISetupKeyValueProcessor setupKeyValueProcessor)
        {
            _setupCache = setupCache;
            _setupDao = setupDao;
            _setupKeyValueProcessor = setupKeyValueProcessor;
        }

        /// <summary>
        /// Every call gives a new key with no parent; a null parent is how TryGetEntity recognises
        /// the root.
        /// </summary>
        public ISetupKey GetRoot()
        {
            return new SetupKey(this, null, "root");
        }

        /// <summary>
        /// This is an iterator: the missing-parent check and the DAO call run only when the result
        /// is enumerated, not when the method is called.
        /// </summary>
        public IEnumerable<ISetupKey> GetChildren(ISetupKey key)
        {
            SetupKeyEntity parent = TryGetEntity(key);

            if (parent == null)
            {
                throw new SetupKeyMissingException(key);
            }

            IEnumerable<SetupKeyEntity> children = _setupDao.GetChildren(parent.Id.Value);

            foreach (SetupKeyEntity childEntity in children)
            {
                ISetupKey childKey = key[childEntity.Name];

                // Priming the cache here lets later reads of each child skip the DAO walk.
                _setupCache.AddValue(childKey, ToValueOnly(childEntity));

                yield return childKey;
            }
        }

        public T GetValue<T>(ISetupKey key)
        {
            SetupKeyValueOnly entity = GetKeyValueOnly(key);

            // Runs the stored text through the value processor before conversion, so the type
            // check applies to the processed text, not the raw one. The cached entry keeps the raw
            // text.
            entity = new SetupKeyValueOnly
            {
                Value = _setupKeyValueProcessor.ProcessKeyValue(entity.Value),
                ValueType = entity.ValueType
            };

            T value = ConvertFromValueType<T>(key, entity);

            return value;
        }

        /// <summary>
        /// Throws SetupKeyMissingException for a missing key, whereas Exists returns false.
        /// </summary>
        public bool HasValue(ISetupKey key)
        {
            SetupKeyValueOnly entity = GetKeyValueOnly(key);

            return entity.ValueType != SetupKeyValueType.None;
        }

        public bool Exists(ISetupKey key)
        {
            return GetKeyValueOnlyOrNull(key) != null;
        }

        /// <summary>
        /// Creates the key with no value only when it is missing; an existing key keeps its value.
        /// </summary>
        public void SaveKey(ISetupKey key)
        {
            var exists = Exists(key);

            if (!exists)
            {
                SaveOrUpdate(key, new SetupKeyValueOnly());
            }
        }

        /// <summary>
        /// GetValueType throws for an unsupported T before anything is saved. For example, true is
        /// stored as the text tak with BoolType.
        /// </summary>
        public void SaveKey<T>(ISetupKey key, T value)
        {
            SetupKeyValueType newValueType = GetValueType<T>();
            SetupKeyValueOnly newEntity = new SetupKeyValueOnly
            {
                Value = ConvertToValueType(value, newValueType),
                ValueType = newValueType
            };

            SaveOrUpdate(key, newEntity);
        }

        private static T ConvertFromValueType<T>(ISetupKey key, SetupKeyValueOnly entity)
        {
            // None is checked first, so a valueless key throws even if text is stored; the
            // IsDefined check rejects type codes outside the enum.
            if (entity.ValueType == SetupKeyValueType.None)
            {
                throw new SetupKeyMissingValueException(key);
            }

            if (!Enum.IsDefined(typeof(SetupKeyValueType), entity.ValueType))
            {
                throw new SetupKeyUnknownValueTypeException(key);
            }

            var value = (object) entity.Value;

            if (typeof(T) == typeof(bool))
            {
                // Only the exact lowercase texts tak and nie are accepted; anything else, such as
                // true, throws.
                if (entity.Value == "tak")
                {
                    value = true;
                }
                else
                {
                    if (entity.Value == "nie")
                    {
                        value = false;
                    }
                    else
                    {
                        throw new SetupKeyIncorrectValueException(key, entity.Value, "not a boolean value");
                    }
                }
            }
            else
            {
                // ValueType is not compared with T here, so any stored value can be read as a
                // string; null becomes an empty string.
                if (typeof(T) == typeof(string))
                {
                    if (value == null)
                    {
                        value = "";
                    }
                }
                else
                {
                    try
                    {
                        // For example, the stored text 1,5 tagged NumericType and read as double
                        // gives 1.5.
                        TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));

                        // Read with the culture that ConvertToValueType writes with: pl-PL for
                        // numbers, the invariant culture otherwise.
                        value = converter.ConvertFrom(null, entity.ValueType == SetupKeyValueType.NumericType
                            ? CultureInfo.CreateSpecificCulture("pl-PL")
                            : CultureInfo.InvariantCulture, value);
                    }
                    catch (Exception exception)
                    {
                        Logger.Error($"Could not convert key value \"{entity.Value}\" to {typeof(T)}", exception);

                        string message = $"not convertible to {typeof(T)}";

                        throw new SetupKeyIncorrectValueException(key, entity.Value, message);
                    }
                }
            }

            return (T) value;
        }

        private static string ConvertToValueType<T>(T value, SetupKeyValueType valueType)
        {
            // For example, 1.5 with NumericType is written as 1,5, and true gives True, which
            // becomes tak.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));

            CultureInfo cultureInfo = valueType == SetupKeyValueType.NumericType
                ? CultureInfo.CreateSpecificCulture("pl-PL")
                : CultureInfo.InvariantCulture;

            string stringValue = converter.ConvertToString(null, cultureInfo, value);

            if (valueType == SetupKeyValueType.BoolType)
            {
                return stringValue.ToUpper() == "TRUE" ? "tak" : "nie";
            }

            return stringValue;
        }

        private static SetupKeyValueType GetValueType<T>()
        {
            Type type = typeof(T);

            // bool is tested before IsNumeric, so it always maps to BoolType.
            if (type == typeof(bool))
            {
                return SetupKeyValueType.BoolType;
            }

            if (TypingUtils.IsNumeric(type))
            {
                return SetupKeyValueType.NumericType;
            }

            if (type == typeof(string))
            {
                return SetupKeyValueType.StringType;
            }

            throw new Exception($"Unsupported value type {type}");
        }

        private SetupKeyValueOnly GetKeyValueOnly(ISetupKey key)
        {
            // The throwing lambda lets ?? raise the exception only when the lookup returns null.
            Func<SetupKeyValueOnly> onMissing = () => { throw new SetupKeyMissingException(key); };

            return GetKeyValueOnlyOrNull(key) ?? onMissing();
        }

        private SetupKeyValueOnly GetKeyValueOnlyOrNull(ISetupKey key)
        {
            return GetFromCachingService(key);
        }

        private SetupKeyValueOnly GetFromCachingService(ISetupKey key)
        {
            // On a miss the factory walks the path. A missing last key yields null through
            // ToValueOnly, while a missing ancestor makes the walk throw.
            return _setupCache.GetOrAddValue(key, () => ToValueOnly(TryGetEntity(key)));
        }

        private SetupKeyEntity TryGetEntity(ISetupKey key)
        {
            return TryGetEntity(key, out _);
        }

        /// <summary>
        /// Returns null when only the last key is missing. outParentId is null only for the root,
        /// and SaveOrUpdate relies on that to refuse saving it.
        /// </summary>
        private SetupKeyEntity TryGetEntity(ISetupKey key, out ulong? outParentId)
        {
            if (key.GetParent() == null)
            {
                outParentId = null;
                return GetRootKey();
            }
            SetupKeyEntity parent = GetParentEntity(key);
            outParentId = parent.Id.Value;
            return _setupDao.Get(outParentId.Value, key.GetName());
        }

        private SetupKeyEntity GetParentEntity(ISetupKey key)
        {
            SetupKeyEntity rootKey = GetRootKey();

            List<ISetupKey> parents = new List<ISetupKey>();

            // Collects the ancestors between the key and the root, excluding both. For root/a/b/c
            // this gives b and a, reversed to a and b; then Get(0, a) and Get(a's id, b) run,
            // returning b's entity.
            for (ISetupKey k = key.GetParent(); k.GetParent() != null; k = k.GetParent())
            {
                parents.Add(k);
            }

            parents.Reverse();

            SetupKeyEntity result = rootKey;

            foreach (ISetupKey parent in parents)
            {
                // There is one DAO call per level, and the intermediate entities are not cached.
                result = _setupDao.Get(result.Id.Value, parent.GetName());

                if (result == null)
                {
                    throw new SetupKeyMissingException(parent);
                }
            }

            return result;
        }

        private void SaveOrUpdate(ISetupKey key, SetupKeyValueOnly valueOnly)
        {
            SetupKeyEntity entity = TryGetEntity(key, out ulong? parentId);

            if (!parentId.HasValue)
            {
                throw new Exception("Cannot save root setup key");
            }


            // A new entity gets the key's name and the parent id found during the lookup.
            if (entity == null)
            {
                entity = new SetupKeyEntity {Name = key.GetName(), ParentId = parentId};
            }

            SetValues(entity, valueOnly);

            _setupDao.SaveOrUpdate(entity);

            // The cache is updated only after the DAO save returns, so a failing save leaves the
            // cached value unchanged.
            _setupCache.AddValue(key, valueOnly);
        }

        private static void SetValues(SetupKeyEntity entity, SetupKeyValueOnly valueOnly)
        {
            entity.Value = valueOnly.Value;
            entity.ValueType = valueOnly.ValueType;
        }

        private static SetupKeyEntity GetRootKey()
        {
            // The root is never read from the DAO; a fresh entity with id 0 makes the top-level
            // keys those stored with parent id 0.
            return new SetupKeyEntity()
            {
                Id = 0,
                Name = "root",
                ValueType = SetupKeyValueType.None
            };
        }

        private static SetupKeyValueOnly ToValueOnly(SetupKeyEntity entity)
        {
            // A null entity passes through as null, which Exists reads as a missing key.
            if (entity == null)
            {
                return null;
            }

            return new SetupKeyValueOnly
            {
                Value = entity.Value,
                ValueType = entity.ValueType
            };
        }
    }
}
