namespace FENLEVIA.Karvonite
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections;
    using FENLEVIA.Karvonite.PersistenceBoundaries;
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;
    using System.Globalization;

    #endregion

    #region ObjectWriter Class

    /// <summary>
    /// Provides methods to write objects from the object slot processor to the object library.
    /// </summary>
    internal sealed class ObjectWriter
    {
        #region Private Fields

        /// <summary>
        /// The object slot processor which this instance works for.
        /// </summary>
        private readonly ObjectSlotProcessor processor;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectWriter"/> class.
        /// </summary>
        /// <param name="processor">The object slot processor which this instance works for.</param>
        internal ObjectWriter(ObjectSlotProcessor processor)
        {
            // The writer needs the processor for slot lookups and change queries.
            if (processor == null)
            {
                throw new ArgumentNullException("processor");
            }

            // Set field.
            this.processor = processor;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Merges previously saved changes in the object library to the actual unsaved changes made in memory.
        /// This operation avoids overwriting changes saved previously by other existent slot processors.
        /// </summary>
        /// <param name="objectIdentity">The identity of the object whose changes are being written.</param>
        /// <param name="actualData">The actual object data to save.</param>
        /// <param name="savedData">The previously saved object data.</param>
        private void MergeChanges(int objectIdentity, Stream actualData, Stream savedData)
        {
            // Both streams must be positioned at 0 before this is called; Write rewinds them.
            XmlReader readerActualData = XmlManager.CreateReader(actualData, false);
            XmlReader readerSavedData = XmlManager.CreateReader(savedData, false);

            XDocument docActualData = XDocument.Load(readerActualData, LoadOptions.None);
            XDocument docSavedData = XDocument.Load(readerSavedData, LoadOptions.None);

            try
            {
                // Use XDocument and LINQ to XML to remove unneeded data members to avoid
                // unexpected exceptions under LINQ expressions using .NET generics.
                //
                // Note: LINQ to XLM is not affected by generics, however, there are some exceptions
                // like xml elements whose actual type is not instantiable in a specific moment.

                // Get data members to remove.
                List<XElement> actualDataMembersToRemove = new List<XElement>();
                int identity;

                // Only this process's changed members are kept from the fresh serialization;
                // everything else is taken from the stored copy.
                foreach (var dataMemberElement in docActualData.Root.Elements(AttributeNames.DataMemberNode))
                {
                    // Get identity of target data member.
                    identity = XmlConvert.ToInt32(dataMemberElement.Attribute(AttributeNames.Id).Value);

                    // Check whether the data member has been updated.
                    if (!this.processor.IsDataMemberChanged(objectIdentity, identity))
                    {
                        // Add data member data to remove it later, because we cannot remove it here because
                        // the cycle itself is modifying the collection to iterate. The Root.Elements method returns
                        // an IEnumerable instance which workflow is not affected by modifying elements from nested elements (fortunately).
                        actualDataMembersToRemove.Add(dataMemberElement);
                    }
                }

                // Remove unchanged remote data members from actual changes.
                actualDataMembersToRemove.ForEach(e => e.Remove());

                // Add saved data members not updated in actual data.
                int dataMemberIdentity;
                // The stored copy may hold another process's edits to members this process did not
                // touch.
                foreach (var savedDataMemberElement in docSavedData.Root.Elements(AttributeNames.DataMemberNode))
                {
                    dataMemberIdentity = XmlConvert.ToInt32(savedDataMemberElement.Attribute(AttributeNames.Id).Value);
                    if (!this.processor.IsDataMemberChanged(objectIdentity, dataMemberIdentity))
                    {
                        // Adding an element that already has a parent makes a copy, so
                        // docSavedData is not affected.
                        docActualData.Root.Add(savedDataMemberElement);
                    }
                }

                // Copy all xml data to the actual data stream.
                actualData.SetLength(0);
                // Only the root is written, through the library's writer settings (no XML
                // declaration, no character checking); the output stream stays open for the caller.
                using (XmlWriter writer = XmlManager.CreateWriter(actualData, false))
                    docActualData.Root.WriteTo(writer);
            }
            finally
            {
                // The readers are closed here, but the streams belong to the caller.
                readerActualData.Close();
                readerSavedData.Close();
            }
        }

        /// <summary>
        /// Serializes the actual value of the specified enumeration with the purpose of further reconstruct
        /// the same value without data corruption.
        /// </summary>
        /// <param name="value">The enumeration whose value is being serialized.</param>
        /// <returns>The serialized value of the specified enumeration instance.</returns>
        private static string SerializeEnumerationValue(object value)
        {
            // Serialize using the ToString method since we only need to keep track
            // about the value as string. In that case, we decided to use ints since they
            // represent the enumeration values perfectly.
            return value.ToString();
        }

        /// <summary>
        /// Serializes the associated persistent object to the specified instance.
        /// </summary>
        /// <param name="instance">The object instance to serialize.</param>
        /// <returns>The serialized the associated persistent object to the specified instance.</returns>
        private string SerializePersistentObject(object instance)
        {
            // Save identity.
            int identity = 0;

            // An object that is null, or has no slot, is written as identity 0.
            if (instance != null)
            {
                // Object is not null, so the identity corresponds to the identity of the object instance.
                ObjectSlot slot = processor.GetSlot(instance);

                if (slot != null)
                {
                    // Get identity.
                    identity = slot.Identity;
                }
            }

            // Save the actual value (the referenced object identity). In case the identity is zero, this means
            // the referenced object is null.
            return XmlConvert.ToString(identity);
        }

        /// <summary>
        /// Gets a value indicating whether the specified object must be written during persistence operations.
        /// </summary>
        /// <param name="instance">The object to validate.</param>
        /// <returns><c>True</c> if the object nust be written; otherwise, <c>false</c>.</returns>
        private bool ShouldWriteObject(object instance)
        {
            // Null is written as identity 0; an instance of a class outside the model is skipped.
            return instance == null || this.processor.PersistenceModel.Classes.Contains(instance.GetType());
        }

        /// <summary>
        /// Writes the items of a collection into the output.
        /// </summary>
        /// <param name="collection">The collection to write.</param>
        /// <param name="w">The <see cref="XmlWriter"/> where the output will be written.</param>
        /// <param name="itemInfo">The information about the items contained by the collection.</param>
        private void WriteCollectionItems(XmlWriter w, IEnumerable collection, CollectionItemInfo itemInfo)
        {
            // Save collection items.
            string valueByString;
            // Null items are passed to the serializers, so each kind must handle null itself.
            foreach (var item in collection)
            {
                switch (itemInfo.TypeKind)
                {
                    case CompliantTypeKind.Enumeration:
                        valueByString = SerializeEnumerationValue(item);
                        WriteCollectionItem(w, valueByString);
                        break;
                    case CompliantTypeKind.PredefinedType:
                        valueByString = itemInfo.PredefinedType.Serialize(item);
                        WriteCollectionItem(w, valueByString);
                        break;
                    case CompliantTypeKind.Structure:
                        // Save structure in place.
                        var structureContext = new SerializationContext(0, item, itemInfo.PersistentType);
                        WriteObject(w, ref structureContext);
                        break;
                    case CompliantTypeKind.Class:
                        // An item outside the model is skipped entirely, so the reloaded
                        // collection can be shorter.
                        if (ShouldWriteObject(item))
                        {
                            // Write the collection item on the process of writing the class that holds it. This
                            // means that we do not need to validate whether the referenced object should be
                            // written.
                            valueByString = SerializePersistentObject(item);
                            WriteCollectionItem(w, valueByString);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the data member whose type is a collection.
        /// </summary>
        /// <param name="w">The <see cref="XmlWriter"/> where the output will be written.</param>
        /// <param name="collection">The collection to write.</param>
        /// <param name="itemInfo">The information about the items contained by the collection.</param>
        private void WriteCollection(XmlWriter w, IEnumerable collection, CollectionItemInfo itemInfo)
        {
            // Write start element tag.
            w.WriteStartElement(AttributeNames.Collection);

            // Write metadata.
            w.WriteAttributeString(AttributeNames.CollectionIsNull, collection == null ? XmlConvert.ToString(true) : XmlConvert.ToString(false));
            // The item type is written even for a null collection, so it can be read back.
            w.WriteAttributeString(AttributeNames.PersistableTypeId, itemInfo.PersistableTypeId.ToString(CultureInfo.InvariantCulture));

            if (collection != null)
            {
                WriteCollectionItems(w, collection, itemInfo);
            }

            // Write end element tag.
            w.WriteEndElement();
        }

        /// <summary>
        /// Writes a collection item.
        /// </summary>
        /// <param name="w">The <see cref="XmlWriter"/> where the output will be written.</param>
        /// <param name="value">The item value to write.</param>
        private static void WriteCollectionItem(XmlWriter w, string value)
        {
            // Write start element tag.
            w.WriteStartElement(AttributeNames.CollectionItem);

            // Set values.
            w.WriteAttributeString(AttributeNames.CollectionItemValue, value);
            // With a null value the V attribute is left out, and N carries the null flag.
            w.WriteAttributeString(AttributeNames.CollectionItemIsNull, XmlConvert.ToString(value == null));

            // Write end element tag.
            w.WriteEndElement();
        }

        /// <summary>
        /// Writes the data of a specific data member.
        /// </summary>
        /// <param name="w">The <see cref="XmlWriter"/> where the output will be written.</param>
        /// <param name="context">Contextual information about serialization.</param>
        /// <param name="dataMember">The data member to write.</param>
        private void WriteDataMember(XmlWriter w, ref SerializationContext context, PersistentDataMember dataMember)
        {
            // Start data member element tag.
            w.WriteStartElement(AttributeNames.DataMemberNode);

            // Metadata.
            w.WriteAttributeString(AttributeNames.Id, dataMember.Id.ToString(CultureInfo.InvariantCulture));
            // P records the type kind, so a reader knows which child layout follows.
            w.WriteAttributeString(AttributeNames.PersistableTypeKind, ((int)dataMember.TypeKind).ToString(CultureInfo.InvariantCulture));

            // Persistable type identifier is not required with collections since they will keep
            // such information within the items type identifier.
            if (dataMember.TypeKind != CompliantTypeKind.Collection && dataMember.TypeKind != CompliantTypeKind.Dictionary)
            {
                w.WriteAttributeString(AttributeNames.PersistableTypeId, dataMember.MemberPersistableTypeId.ToString(CultureInfo.InvariantCulture));
            }

            // Get data member value.
            object memberValue = dataMember.GetValue(context.Instance);

            // Write value.
            switch (dataMember.TypeKind)
            {
                case CompliantTypeKind.Collection:
                    // Collections use only the first item info, while dictionaries use the key and
                    // value infos.
                    WriteCollection(w, memberValue as IEnumerable, dataMember.CollectionItemInfo[0]);
                    break;
                case CompliantTypeKind.Dictionary:
                    WriteDictionary(w, memberValue as IDictionary, dataMember.CollectionItemInfo[0], dataMember.CollectionItemInfo[1]);
                    break;
                case CompliantTypeKind.Enumeration:
                    // Enumerations are stored by name through ToString.
                    WriteDataMemberValue(w, SerializeEnumerationValue(memberValue));
                    break;
                case CompliantTypeKind.PredefinedType:
                    WriteDataMemberValue(w, dataMember.MemberPredefinedType.Serialize(memberValue));
                    break;
                case CompliantTypeKind.Structure:
                    // Serialize structure.
                    var structureContext = new SerializationContext(0, memberValue, dataMember.MemberPersistentType);
                    WriteObject(w, ref structureContext);
                    break;
                case CompliantTypeKind.Class:

                    // Validate whether the object should be written. Actually, there is no reason to perform such kind
                    // of validation since each time an object is being able to be serialized it has been already validated
                    // agains the persistent model. However, we decided to add such validation because there are some scenarios
                    // and performance analyses where the effort of validating twice can pull out the overhead of insert a new
                    // dictionary entry and lock per data member in each serialization operation.
                    if (ShouldWriteObject(memberValue))
                    {
                        // Set referenced object identity.
                        WriteDataMemberValue(w, SerializePersistentObject(memberValue));
                    }
                    else
                    {
                        // An object outside the model is stored as a null reference, since the
                        // reader needs a value.
                        WriteDataMemberValue(w, SerializePersistentObject(null));
                    }
                    break;
            }

            // End data member element tag.
            w.WriteEndElement();
        }

        /// <summary>
        /// Writes the actual value of a data member.
        /// </summary>
        /// <param name="w">The <see cref="XmlWriter"/> where the output will be written.</param>
        /// <param name="value">The value in string representation to write.</param>
        private static void WriteDataMemberValue(XmlWriter w, string value)
        {
            w.WriteAttributeString(AttributeNames.DataMemberValue, value);
            // N is always written, because a missing V alone cannot tell null apart from an
            // omitted value.
            w.WriteAttributeString(AttributeNames.DataMemberIsNull, XmlConvert.ToString(value == null));
        }

        /// <summary>
        /// Writes the data of a dictionary of a specific data member.
        /// </summary>
        /// <param name="w">The <see cref="XmlWriter"/> where the output will be written.</param>
        /// <param name="dictionary">The dictionary to write.</param>
        /// <param name="keyItemInfo">The information about the keys contained by the dictionary.</param>
        /// <param name="valueItemInfo">The information about the values contained by the dictionary.</param>
        private void WriteDictionary(XmlWriter w, IDictionary dictionary, CollectionItemInfo keyItemInfo, CollectionItemInfo valueItemInfo)
        {
            // Start dictionary element tag.
            w.WriteStartElement(AttributeNames.Dictionary);

            // Metadata.
            w.WriteAttributeString(AttributeNames.DictionaryIsNull, XmlConvert.ToString(dictionary == null));

            // The type ids are written only for a non-null dictionary, unlike WriteCollection.
            if (dictionary != null)
            {
                w.WriteAttributeString(AttributeNames.DictionaryKeyPersistableTypeId, keyItemInfo.PersistableTypeId.ToString(CultureInfo.InvariantCulture));
                w.WriteAttributeString(AttributeNames.DictionaryValuePersistableTypeId, valueItemInfo.PersistableTypeId.ToString(CultureInfo.InvariantCulture));

                // An entry whose key or value is an object outside the model is left out of both
                // lists, as WriteCollectionItems would skip that item in one list only.
                List<object> keys = new List<object>();
                List<object> values = new List<object>();
                foreach (DictionaryEntry entry in dictionary)
                {
                    if ((keyItemInfo.TypeKind != CompliantTypeKind.Class || ShouldWriteObject(entry.Key)) &&
                        (valueItemInfo.TypeKind != CompliantTypeKind.Class || ShouldWriteObject(entry.Value)))
                    {
                        keys.Add(entry.Key);
                        values.Add(entry.Value);
                    }
                }

                // Save dictionary keys.
                w.WriteStartElement(AttributeNames.Collection);
                // Keys and values are written as two parallel lists; the reader pairs them by
                // position.
                WriteCollectionItems(w, keys, keyItemInfo);
                w.WriteEndElement();

                // Save dictionary values.
                w.WriteStartElement(AttributeNames.Collection);
                WriteCollectionItems(w, values, valueItemInfo);
                w.WriteEndElement();
            }

            // End data member element tag.
            w.WriteEndElement();
        }

        /// <summary>
        /// Writes the data of a specific object.
        /// </summary>
        /// <param name="w">The <see cref="XmlWriter"/> where the output will be written.</param>
        /// <param name="context">Contextual information about serialization.</param>
        private void WriteObject(XmlWriter w, ref SerializationContext context)
        {
            // Start object element tag.
            w.WriteStartElement(AttributeNames.ObjectNode);

            // Set identity and class identity attributes.
            w.WriteAttributeString(AttributeNames.Id, XmlConvert.ToString(context.ObjectIdentity));
            // AllMembers order sets the element order, while the merge matches members by Id.
            w.WriteAttributeString(AttributeNames.PersistentTypeId, XmlConvert.ToString(context.PersistentType.Id));

            // Write data members associated with the instance's persistent class.
            for (int i = 0; i < context.PersistentType.AllMembers.Count; i++)
            {
                // The same context is passed to every member; a member that is itself a struct
                // gets its own context.
                WriteDataMember(w, ref context, context.PersistentType.AllMembers[i]);
            }

            // Close tag.
            w.WriteEndElement();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Writes the specified slot object instance into the specified stream, so it can be effectively stored into
        /// the underlying object library. Please note that the length of the data written must not exceed the capacity of
        /// the index entry of the current slot.
        /// </summary>
        /// <param name="slot">The object slot containing the object to be written.</param>
        /// <param name="output">The <see cref="Stream"/> where the object is going to be written.</param>
        /// <param name="storedObjectData">Stored representation of the object data in the integrated object library.</param>
        internal void Write(ObjectSlot slot, Stream output, Stream storedObjectData)
        {
            // The writer is disposed before the merge, so its buffered output is in the stream by
            // then.
            using (XmlWriter w = XmlManager.CreateWriter(output, false))
            {
                // Define serialization context.
                var context = new SerializationContext(slot.Identity, slot.Instance, slot.PersistentClass);

                // Write data
                WriteObject(w, ref context);

                // Flush all unsaved data.
                w.Flush();
            }

            // Merge saved changes with actual changes into the output data if the object has been saved before.
            if (storedObjectData != null)
            {
                // Rewind streams.
                output.Position = 0;
                // Both streams are rewound because MergeChanges reads them from the start.
                storedObjectData.Position = 0;

                // Call merge changes method.
                MergeChanges(slot.Identity, output, storedObjectData);
            }
        }

        #endregion
    }

    #endregion
}
