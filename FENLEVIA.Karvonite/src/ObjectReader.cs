/*
 * Rebuilds one persistent object's fields and properties from an XML stream, resolving references
 * to other stored objects by integer identity through an ObjectSlotProcessor. Read builds a
 * SerializationContext for the slot and calls ReadObject, which hands each data-member element to
 * ReadDataMember. Collections and dictionaries go through ReadCollection or ReadDictionary, which
 * buffer raw item strings or nested structure instances in ReadCollectionItems before writing them
 * to the destination. Members whose stored kind or type id no longer matches the current model are
 * skipped instead of failing. Every method moves the same XmlReader forward, so each must leave
 * the cursor where its caller expects it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using FENLEVIA.Karvonite.PersistenceBoundaries;
using System.Xml;


namespace FENLEVIA.Karvonite {

    /// <summary>
    /// Reads persistent objects from a stream.
    /// </summary>
    internal sealed class ObjectReader {

        #region Variables

        /// <summary>
        /// Resolves object identities to slots, and reports whether a member was changed locally so
        /// that KeepChanges can protect it.
        /// </summary>
        private readonly ObjectSlotProcessor processor;
        #endregion


        #region Constructor

        internal ObjectReader(ObjectSlotProcessor processor) {

            if (processor == null)
                throw new ArgumentNullException("processor");

            this.processor = processor;
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Stored and current type ids count as compatible when they have the same sign or are both
        /// zero; for example 5 and 12 gives true, while -3 and 4 gives false.
        /// </summary>
        private static bool CanPopulateCollection(int persistableTypeId, int itemPersistableTypeId) {

            if (persistableTypeId < 0 && itemPersistableTypeId < 0)
                return true;

            if (persistableTypeId > 0 && itemPersistableTypeId > 0)
                return true;

            return (persistableTypeId == 0 && itemPersistableTypeId == 0);
        }

        /// <summary>
        /// Clears the collection, if it can be cleared, and returns a value indicating whether it was cleared.
        /// </summary>
        private static bool ClearCollection(IList list) {

            // Returns true only for a non-empty list that was actually cleared; an empty list
            // returns false, and a read-only or fixed-size list keeps its items.
            if (list.Count > 0) {

                if (!list.IsReadOnly && !list.IsFixedSize) {
                    list.Clear();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Read-only or fixed-size dictionaries keep their entries; empty ones are left as they
        /// are.
        /// </summary>
        private static void ClearDictionary(IDictionary dictionary) {

            if (dictionary.Count > 0) {

                if (!dictionary.IsReadOnly && !dictionary.IsFixedSize)
                    dictionary.Clear();
            }
        }

        private void DeserializePersistentObject(ref SerializationContext context, PersistentDataMember dataMember, string value) {

            // The value is parsed with the invariant culture, and a non-numeric string throws.
            // Identity 0, an unknown slot or an incompatible class all resolve to null, so the
            // member is then set to null.
            int identity = Int32.Parse(value, CultureInfo.InvariantCulture);
            object item = GetPersistentObject(ref context, identity, dataMember.MemberType);

            dataMember.SetValue(context.Instance, item);
        }

        /// <summary>
        /// Adds the deserialized objects to the destination list.
        /// </summary>
        private void DeserializePersistentObjectCollection(ref SerializationContext context, 
            CollectionItemInfo itemInfo, bool isArray, IList destinationList, IList<string> values) {

            // Arrays are filled by index because their length already equals values.Count, so a
            // skipped item leaves null at its position. Lists only receive items that were added:
            // for values "4","0","9" with 9 unresolvable, an array becomes [obj4, null, null] and
            // a list becomes [obj4, null].
            for (int i = 0; i < values.Count; i++) {

                int identity = Int32.Parse(values[i], CultureInfo.InvariantCulture);

                if (identity == 0) {

                    if (isArray)
                        destinationList[i] = null;
                    else
                        destinationList.Add(null);

                    continue;
                }

                object item = GetPersistentObject(ref context, identity, itemInfo.Type);

                // Check the item type.
                if (item == null || !itemInfo.Type.IsAssignableFrom(item.GetType()))
                    continue;

                // Add to the destination list.
                if (isArray)
                    destinationList[i] = item;
                else
                    destinationList.Add(item);
            }
        }

        /// <summary>
        /// Enum names are matched case-insensitively. A name that no longer exists in the enum
        /// throws ArgumentException, which is swallowed, so the member keeps its current value.
        /// </summary>
        private static void DeserializeEnumeration(ref SerializationContext context, PersistentDataMember dataMember, string value) {
            
            try {

                object item = Enum.Parse(dataMember.MemberType, value, true);
                dataMember.SetValue(context.Instance, item);
            }
            catch (ArgumentException) {

                // The persistent model is altered, and the value was removed.
                // Do nothing.
            }
        }

        /// <summary>
        /// Returns null for an unknown name, so the collection loop can skip that item.
        /// </summary>
        private static object DeserializeEnumerationValue(Type type, string value) {

            try {
                return Enum.Parse(type, value, true);
            }
            catch (ArgumentException) { }

            return null;
        }

        /// <summary>
        /// The catch around each item means one bad value does not stop the rest. A skipped item
        /// leaves the array's default value at its index, or is simply left out of a list.
        /// </summary>
        private static void DeserializeEnumerationCollection(CollectionItemInfo itemInfo,
            bool isArray, IList destinationList, IList<string> values) {

            for (int i = 0; i < values.Count; i++) {

                try {

                    object item = DeserializeEnumerationValue(itemInfo.Type, values[i]);

                    if (item == null)
                        continue;

                    if (isArray)
                        destinationList[i] = item;
                    else
                        destinationList.Add(item);
                }
                catch { }
            }
        }

        /// <summary>
        /// isNull is only ever true for string members. When parsing fails, the member is not
        /// assigned and keeps its previous value.
        /// </summary>
        private static void DeserializePredefinedType(ref SerializationContext context, PersistentDataMember dataMember, string value, bool isNull) {

            if (isNull) {
                dataMember.SetValue(context.Instance, null);
                return;
            }

            if (dataMember.MemberPredefinedType.CanTryParse) {

                bool succeeded;
                // A failed TryParse does not assign the member, so it keeps its previous value.
                object instance = dataMember.MemberPredefinedType.TryParse(value, out succeeded);

                if (succeeded)
                    dataMember.SetValue(context.Instance, instance);
            }
            else {

                // Types without TryParse use Parse, and any exception it throws is swallowed.
                try {
                    object instance = dataMember.MemberPredefinedType.Parse(value);
                    dataMember.SetValue(context.Instance, instance);
                }
                catch { }
            }
        }

        /// <summary>
        /// Each item goes through Parse, and a failure is swallowed for that item only; as with
        /// enumerations, arrays keep the default value at that index.
        /// </summary>
        private static void DeserializePredefinedTypeCollection(CollectionItemInfo itemInfo, bool isArray, IList destinationList, IList<string> values) {

            for (int i = 0; i < values.Count; i++) {

                try {

                    object item = itemInfo.PredefinedType.Parse(values[i]);
                    if (isArray)
                        destinationList[i] = item;
                    else
                        destinationList.Add(item);
                }
                catch { }
            }
        }

        /// <summary>
        /// values holds structure instances that were just created, so GetType is called on real
        /// objects. Instances of the wrong type are left out.
        /// </summary>
        private static void DeserializeStructureCollection(CollectionItemInfo itemInfo, bool isArray, IList destinationList, IList<object> values) {

            for (int i = 0; i < values.Count; i++) {

                // Skip items of an incompatible type.
                if (!itemInfo.Type.IsAssignableFrom(values[i].GetType()))
                    continue;

                // Add to the destination list.
                if (isArray)
                    destinationList[i] = values[i];
                else
                    destinationList.Add(values[i]);
            }
        }

        /// <summary>
        /// A new array is always allocated and assigned to the member, replacing any existing array
        /// even when the length is the same; the caller then fills it by index.
        /// </summary>
        private static Array EnsureArrayLength(ref SerializationContext context, PersistentDataMember dataMember,
            CollectionItemInfo itemInfo, int arrayLength) {

            // Create a new array.
            Array array = Array.CreateInstance(itemInfo.Type, arrayLength);
            dataMember.SetValue(context.Instance, array);

            return array;
        }

        /// <summary>
        /// Returns null for identity 0, for an unknown slot, or when the slot's class cannot be
        /// assigned to the destination type.
        /// </summary>
        private object GetPersistentObject(ref SerializationContext context, int objectIdentity, Type destinationType) {

            if (objectIdentity == 0)
                return null;

            ObjectSlot objectSlot = processor.GetSlot(objectIdentity);
            if (objectSlot == null)
                return null;

            if (!destinationType.IsAssignableFrom(objectSlot.PersistentClass.SystemType))
                return null;

            // Check for circular reference.
            if (objectIdentity == context.ObjectIdentity)
                return context.Instance;

            // For any other object, the slot's Instance getter may create that object and
            // deserialize it first.
            return objectSlot.Instance;
        }

        private void ReadCollection(XmlReader r, ref SerializationContext context, PersistentDataMember dataMember) {

            // A collection stored as null sets the member to null, and the reader then moves past
            // the collection element.
            bool isNull = XmlConvert.ToBoolean(r.GetAttribute(AttributeNames.CollectionIsNull));
            if (isNull) {
                dataMember.SetValue(context.Instance, null);
                r.Read(); // C => F
                return;
            }

            IList destinationList = null;

            // For an array member, destinationList stays null here. An array is only allocated now
            // when the element is empty (length 0); otherwise ReadCollectionItems allocates it
            // once the item count is known.
            if (dataMember.MemberType.IsArray) {

                // Allocate an empty array.
                if (r.IsEmptyElement)
                    EnsureArrayLength(ref context, dataMember, dataMember.CollectionItemInfo[0], 0);
            }
            else {
                // An existing list instance is reused and cleared, so other references to it see
                // the new contents. A new list is created only when the member is null and a
                // parameterless constructor is available.
                destinationList = (IList)dataMember.GetValue(context.Instance);

                // Create a new collection, maybe null. (It will be created later).
                if (destinationList == null && dataMember.CollectionConstructorInfo != null) {

                    destinationList = (IList)dataMember.CollectionConstructorInfo.Invoke(null);
                    dataMember.SetValue(context.Instance, destinationList);
                }

                if (destinationList != null)
                    ClearCollection(destinationList);
            }

            // An empty element means the member ends up empty: the list was cleared above, or a
            // zero-length array was assigned.
            if (r.IsEmptyElement) {
                r.Read(); // C => next
                return; // Nothing to do.
            }

            // Read the collection items only if the collection type code is the same.
            // If they are different, maybe the type was changed, or the versions of the class they were serialized in are different.
            int typeCode = XmlConvert.ToInt32(r.GetAttribute(AttributeNames.PersistableTypeId));

            bool populate = CanPopulateCollection(typeCode, dataMember.CollectionItemInfo[0].PersistableTypeId);

            // The list was already cleared before this check, so a type mismatch still leaves a
            // clearable list empty. A null, read-only or fixed-size list cannot receive items, and
            // its element is skipped whole.
            if (populate && !dataMember.MemberType.IsArray) {

                // Skip it if the collection is read-only (i.e. item or header are read-only).
                if (destinationList == null || destinationList.IsReadOnly || destinationList.IsFixedSize)
                    populate = false;
            }

            if (!populate) {
                r.Skip();
                return;
            }

            // ReadCollectionItems stops on the closing tag of the collection element, and the Read
            // after it moves past that tag.
            r.Read(); // C => I
            ReadCollectionItems(r, ref context, dataMember, dataMember.CollectionItemInfo[0], ref destinationList);
            r.Read(); 
        }

        /// <summary>
        /// Expects the reader on the first item and stops at the end element that closes the items.
        /// Both collections and the key or value groups of dictionaries use it. destinationList is
        /// passed by ref because arrays are created here once the count is known.
        /// </summary>
        private void ReadCollectionItems(XmlReader r, ref SerializationContext context, PersistentDataMember dataMember, CollectionItemInfo itemInfo, ref IList destinationList) {

            if (itemInfo.TypeKind == CompliantTypeKind.Structure) {

                #region Structure is a serializable object

                // All structure instances are read first so the array can be sized exactly.
                var instances = new List<object>();

                // Nested objects.
                while (r.NodeType != XmlNodeType.EndElement) {

                    object instance = itemInfo.PersistentType.CreateInstance();
                    // Identity 0 makes ReadObject also consume the nested element's closing tag.
                    // Overwrite mode applies because nested structures have no change tracking of
                    // their own.
                    var structureContext = new SerializationContext(0, instance, itemInfo.PersistentType);

                    ReadObject(r, ref structureContext, RefreshMode.Overwrite);
                    instances.Add(instance);
                }

                // Create the array.
                if (dataMember.MemberType.IsArray)
                    destinationList = EnsureArrayLength(ref context, dataMember, itemInfo, instances.Count);

                // Add the values.
                DeserializeStructureCollection(itemInfo, dataMember.MemberType.IsArray, destinationList, instances);
                #endregion

                return;
            }

            // The validation must be done independently of the generic algorithm.
            // Store the serialization values and add them later.
            var values = new List<string>();

            #region Item is a predefined type, enumeration, or persistent class

            // I => </I>
            while (r.NodeType != XmlNodeType.EndElement) {


                // Values are kept as raw strings and parsed only after the array is sized. Only
                // string items honour the null flag; for every other type the attribute value is
                // kept as it is.
                string value = r.GetAttribute(AttributeNames.CollectionItemValue);

                if (itemInfo.TypeKind == CompliantTypeKind.PredefinedType && itemInfo.PredefinedType.Id == PredefinedTypes.StringId) {

                    if (XmlConvert.ToBoolean(r.GetAttribute(AttributeNames.CollectionItemIsNull)))
                        value = null;
                }

                values.Add(value);
                // Each item element is expected to be empty, so a single Read reaches the next
                // item or the closing tag.
                r.Read(); // Item => Item (next item)
            }

            // Create the array.
            if (dataMember.MemberType.IsArray)
                destinationList = EnsureArrayLength(ref context, dataMember, itemInfo, values.Count);

            // Parse the collection.
            switch (itemInfo.TypeKind) {

                // Structures returned earlier; any other kind adds nothing, and the destination
                // stays empty.
                case CompliantTypeKind.Enumeration:
                    DeserializeEnumerationCollection(itemInfo, dataMember.MemberType.IsArray, destinationList, values);
                    break;

                case CompliantTypeKind.PredefinedType:
                    DeserializePredefinedTypeCollection(itemInfo, dataMember.MemberType.IsArray, destinationList, values);
                    break;

                case CompliantTypeKind.Class:
                    DeserializePersistentObjectCollection(ref context, itemInfo, dataMember.MemberType.IsArray, destinationList, values);
                    break;
            }

            #endregion
        }

        /// <summary>
        /// Reads the member's id and stored kind, then either deserializes the member or jumps to
        /// the next data-member element. A kind name that is not in CompliantTypeKind makes
        /// Enum.Parse throw.
        /// </summary>
        private void ReadDataMember(XmlReader r, ref SerializationContext context, RefreshMode refreshMode) {

            int id = XmlConvert.ToInt32(r.GetAttribute(AttributeNames.Id));
            var typeKind = (CompliantTypeKind)Enum.Parse(typeof(CompliantTypeKind), r.GetAttribute(AttributeNames.PersistableTypeKind), true);


            // Determine if the data member exists in the persisted DataMember model.
            PersistentDataMember dataMember = context.PersistentType.GetMember(id);

            // The data member doesn't exist in the persistent object model,
            // or it was changed and must not be overwritten.
            if (dataMember == null || (refreshMode == RefreshMode.KeepChanges && processor.IsDataMemberChanged(context.ObjectIdentity, id))) {

                // Read to the next data member element.
                // Data member => End data member.
                r.ReadToNextSibling(AttributeNames.DataMemberNode);
                return;
            }

            // The switch uses the stored kind. If the current member's kind differs, the whole
            // member is skipped.
            switch (typeKind) {


                case CompliantTypeKind.Collection:


                    // Compatible. Note that the typeId or data member identity could change.
                    if (dataMember.TypeKind != CompliantTypeKind.Collection) {
                        r.ReadToNextSibling(AttributeNames.DataMemberNode);
                        return;
                    }

                    // The reader steps into the collection element, and the Read after
                    // ReadCollection moves past the data-member end.
                    r.Read(); // Data member => Element C
                    ReadCollection(r, ref context, dataMember);
                    r.Read();
                    break;

                case CompliantTypeKind.Dictionary:


                    // Compatible. Note that the typeId or data member identity could change.
                    if (dataMember.TypeKind != CompliantTypeKind.Dictionary) {
                        r.ReadToNextSibling(AttributeNames.DataMemberNode);
                        return;
                    }

                    r.Read(); // Data member => Element C
                    ReadDictionary(r, ref context, dataMember);
                    r.Read();
                    break;

                default:

                    // Scalar kinds carry a type id, which is used to decide whether a string null
                    // flag applies.
                    int typeId = XmlConvert.ToInt32(r.GetAttribute(AttributeNames.PersistableTypeId));
                    ReadDataMemberValue(r, ref context, dataMember, typeKind, typeId);

                    r.Read();
                    break;
            }
        }

        private void ReadDataMemberValue(XmlReader r, ref SerializationContext context,
            PersistentDataMember dataMember, CompliantTypeKind persistableTypeKind, int persistableTypeId) {

            string value = r.GetAttribute(AttributeNames.DataMemberValue);
            // The null flag is read only when both the stored and the current type are string. For
            // example, a value stored as a string for a member that is now an int gets isNull
            // false, and the text is parsed as an int.
            bool isNull = persistableTypeId == PredefinedTypes.StringId && persistableTypeId == dataMember.MemberPersistableTypeId ?
                XmlConvert.ToBoolean(r.GetAttribute(AttributeNames.DataMemberIsNull)) : false;

            
            // The switch uses the current member's kind, and only a matching stored kind is
            // deserialized; every mismatch leaves the member unchanged.
            switch (dataMember.TypeKind) {

                case CompliantTypeKind.PredefinedType:

                    // If a predefined type was renamed and the new type
                    // is not compatible, this serialized value is not propagated.
                    if (persistableTypeKind == CompliantTypeKind.PredefinedType)
                        DeserializePredefinedType(ref context, dataMember, value, isNull);

                    break;

                case CompliantTypeKind.Enumeration:

                    // Compatible.
                    if (persistableTypeKind == CompliantTypeKind.Enumeration)
                        DeserializeEnumeration(ref context, dataMember, value);

                    break;

                case CompliantTypeKind.Class:

                    // Compatible.
                    if (persistableTypeKind == CompliantTypeKind.Class)
                        DeserializePersistentObject(ref context, dataMember, value);

                    break;

                case CompliantTypeKind.Structure:

                    // Compatible.
                    if (persistableTypeKind == CompliantTypeKind.Structure) {

                        r.Read(); // Data member => element S
                        // An empty structure element leaves the member's current value in place.
                        if (r.IsEmptyElement) {
                            r.Read(); // S => Dm
                            return;
                        }

                        // This should return the same instance, if existed.
                        object instance = dataMember.GetValue(context.Instance);
                        // For value-type structures GetValue returns a boxed copy, so the filled
                        // box is written back with SetValue afterwards.
                        var structureContext = new SerializationContext(0, instance, dataMember.MemberPersistentType);

                        ReadObject(r, ref structureContext, RefreshMode.Overwrite);
                        dataMember.SetValue(context.Instance, instance);
                    }

                    break;
            }
        }

        private void ReadDictionary(XmlReader r, ref SerializationContext context, PersistentDataMember dataMember) {

            // A dictionary stored as null sets the member to null and moves past the element.
            bool isDictionaryNull = XmlConvert.ToBoolean(r.GetAttribute(AttributeNames.DictionaryIsNull));
            if (isDictionaryNull) {
                dataMember.SetValue(context.Instance, null);
                r.Read();
                return;
            }

            int keyTypeCode = XmlConvert.ToInt32(r.GetAttribute(AttributeNames.DictionaryKeyPersistableTypeId));
            int valueTypeCode = XmlConvert.ToInt32(r.GetAttribute(AttributeNames.DictionaryValuePersistableTypeId));

            // Both the key ids and the value ids must pass the sign rule.
            bool populate = CanPopulateCollection(keyTypeCode, dataMember.CollectionItemInfo[0].PersistableTypeId) &&
                CanPopulateCollection(valueTypeCode, dataMember.CollectionItemInfo[1].PersistableTypeId);

            // As with lists, an existing dictionary is reused and cleared before the populate
            // check, so a type mismatch still empties a clearable dictionary.
            IDictionary destinationDictionary = (IDictionary)dataMember.GetValue(context.Instance);

            // Create a new collection, maybe null. (It will be created later).
            if (destinationDictionary == null && dataMember.CollectionConstructorInfo != null) {

                destinationDictionary = (IDictionary)dataMember.CollectionConstructorInfo.Invoke(null);
                dataMember.SetValue(context.Instance, destinationDictionary);
            }

            if (destinationDictionary != null)
                ClearDictionary(destinationDictionary);

            if (r.IsEmptyElement) {
                r.Read();
                return;
            }

            if (populate) {

                // Skip it if the collection is read-only (i.e. item or header are read-only).
                if (destinationDictionary == null || destinationDictionary.IsReadOnly || destinationDictionary.IsFixedSize)
                    populate = false;
            }

            if (!populate) {
                r.Skip(); // It'll skip C.
                return;
            }

            // Keys and values are buffered separately and paired by index afterwards.
            IList keys = new List<object>();
            IList values = new List<object>();

            r.Read(); // C => K

            // An empty key group is passed over with one Read. Otherwise the reader steps into the
            // first key, reads the keys, and passes the closing tag.
            if (r.IsEmptyElement)
                r.Read();
            else {
                r.Read();
                ReadCollectionItems(r, ref context, dataMember, dataMember.CollectionItemInfo[0], ref keys);
                r.Read();
            }

            if (r.IsEmptyElement)
                r.Read();
            else {
                r.Read(); // V => V
                ReadCollectionItems(r, ref context, dataMember, dataMember.CollectionItemInfo[1], ref values);
                r.Read(); // /V => C

            }

            // Pairs are added only when the counts match. For example, 3 keys and 2 values add
            // nothing, so the dictionary stays empty.
            if (keys.Count == values.Count && keys.Count > 0) {

                for (int i = 0; i < keys.Count; i++)
                    destinationDictionary.Add(keys[i], values[i]);
            }

            r.Read(); // /C => 
        }

        /// <summary>
        /// Reads the data members of a persistable object.
        /// </summary>
        private void ReadObject(XmlReader r, ref SerializationContext context, RefreshMode refreshMode) {

            // Members are read only when the stored persistent type id equals the current type's
            // id. A top-level object (identity non-zero) leaves its end tag unread; a nested
            // structure (identity 0) consumes its closing tag.
            int persistentTypeId = XmlConvert.ToInt32(r.GetAttribute(AttributeNames.PersistentTypeId));

            if (persistentTypeId == context.PersistentType.Id) {

                r.Read();

                while (r.Name == AttributeNames.DataMemberNode) {
                    ReadDataMember(r, ref context, refreshMode);
                }

                if (context.ObjectIdentity == 0)
                    r.Read();
            }
            else {

                // An object stored with another persistent type is skipped whole, end element
                // included, so its members are not read into the enclosing object.
                r.Skip();
            }
        }
        #endregion


        #region Public methods

        /// <summary>
        /// Event that is raised after the object has been deserialized.
        /// </summary>
        internal event EventHandler Deserialized;

        /// <summary>
        /// The context takes the slot's Instance, a getter that can create the object first.
        /// MoveToContent moves past the XML declaration to the root element before reading.
        /// </summary>
        internal void Read(Stream input, ObjectSlot slot, RefreshMode refreshMode) {

            var context = new SerializationContext(slot.Identity, slot.Instance, slot.PersistentClass);

            using (XmlReader r = XmlManager.CreateReader(input, false)) {

                r.MoveToContent();
                ReadObject(r, ref context, refreshMode);
            }

            // Notify that the object was completely deserialized.
            EventHandler deserialized = this.Deserialized;
            // The handler is copied to a local first, then raised with a null sender after the
            // reader has been disposed.
            if (deserialized != null)
                deserialized(null, EventArgs.Empty);
        }

        #endregion
    }
}
