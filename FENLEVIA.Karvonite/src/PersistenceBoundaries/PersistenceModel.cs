using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.IO;

namespace FENLEVIA.Karvonite.PersistenceBoundaries {
    
    /// <summary>
    /// Represents a persistence model.
    /// </summary>
    /// <remarks>This class describes the public API contract for a persistence model. This model is made up 
    /// of two types of persistable classes (<c>PersistentClass</c> and <c>PersistentStructure</c>).</remarks>
    public sealed class PersistenceModel {


        #region Declarations

        private readonly Guid guid;

        /// <summary>
        /// Gets the collection of <c>Class</c> metadata objects. A class defines a data type whose instances are stored in the database.
        /// </summary>
        private PersistentClassCollection classes;

        /// <summary>
        /// Gets the collection of <c>Structure</c> metadata objects. Structures are persistable as dependant of other persisted classes.
        /// </summary>
        private PersistentStructureCollection structures;

        #endregion


       
      
        #region Constructor

        /// <summary>
        /// The stream position is always restored, even when loading fails, so the caller can read
        /// it again.
        /// </summary>
        internal PersistenceModel(Stream stream) {

            if (stream == null)
                throw new ArgumentNullException("stream");

            // Save the original position of the stream.
            long StartPosition = stream.Position;
        
            try {

                using (XmlReader r = XmlReader.Create(stream)) {
                
                    XDocument package = XDocument.Load(r);

                    // A model saved with errors is rejected before any types are built.
                    if (XmlConvert.ToBoolean(package.Root.Attribute("HasErrors").Value)) {
                        ThrowInvalidModelException();
                    }
                    
                    this.guid = XmlConvert.ToGuid(package.Root.Attribute("Guid").Value);

                    // Extract the collections of Metadata objects.
                    PopulateClasses(package.Descendants(XName.Get("Class")));
                    PopulateStructures(package.Descendants(XName.Get("Structure")));

                    // Notify the structures.
                    this.RaiseNotifications();

                    // Verify that the stored persistent class definitions are consistent.
                    this.CheckIds();
                }
            }
            finally {

                // Restore the original position of the stream.
                stream.Position = StartPosition;
            }
        }

        #endregion


      
        #region Private methods

        /// <summary>
        /// Verify that the persistent class definitions are consistent: no duplicate ids.
        /// </summary>
        private void CheckIds() {

            var types = new List<PersistentType>(classes.Count + structures.Count);
            for (int i = 0; i < Classes.Count; i++)
                types.Add(Classes[i]);

            for (int i = 0; i < Structures.Count; i++)
                types.Add(Structures[i]);

            var mainIdsTable = new Dictionary<int, int>(types.Count);

            for (int h = 0; h < types.Count; h++) {

                PersistentType persistentType = types[h];
                mainIdsTable.Add(persistentType.Id, 0);

                for (int i = 0; i < persistentType.DeclaredFields.Count; i++) {
                    mainIdsTable.Add(persistentType.DeclaredFields[i].Id, 0);
                }

                for (int i = 0; i < persistentType.DeclaredProperties.Count; i++) {
                    mainIdsTable.Add(persistentType.DeclaredProperties[i].Id, 0);
                }
            }
        }

        /// <summary>
        /// Classes are searched before structures.
        /// </summary>
        private PersistentType GetPersistentType(Type type) {

            PersistentType persistentType = classes.Find(type);

            if (persistentType == null)
                persistentType = structures.Find(type);

            return persistentType;
        }

        private void PopulateClasses(IEnumerable<XElement> elements) {

            var list = new List<PersistentClass>();

            foreach (XElement element in elements) {
                list.Add(new PersistentClass(this, element));
            }

            classes = new PersistentClassCollection(list);
        }

        private void PopulateStructures(IEnumerable<XElement> elements) {

            var list = new List<PersistentStructure>();

            foreach (XElement element in elements) {
                list.Add(new PersistentStructure(this, element));
            }

            structures = new PersistentStructureCollection(list);
        }

        /// <summary>
        /// The order matters: types are initialized first, then data members, then the final
        /// notification.
        /// </summary>
        private void RaiseNotifications() {

            // Resolve the assemblies and cache which fields or properties are persistable.
            EventHandler handler;

            handler = this.InitializingPersistentTypes;
            if (handler != null) handler(this, EventArgs.Empty);

            handler = this.InitializingDataMembers;
            if (handler != null) handler(this, EventArgs.Empty);

            handler = this.InitializedPersistentTypes;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #endregion


      
        #region Internal methods and properties

        /// <summary>
        /// Only reference types declared as classes in the model are accepted; structures are
        /// rejected.
        /// </summary>
        internal void CheckObject(object item) {

            if (item == null)
                throw new ArgumentNullException("item");

            // Determine if the instance object is persistable.
            var type = item.GetType();

            if (!type.IsClass)
                throw new ArgumentException("The type of the supplied object must be a reference type.", "item");

            if (!classes.Contains(type))
                throw new ArgumentException("The type of the supplied object is not defined as a class in the persistence model.", "item");
        }

        /// <summary>
        /// Throws PersistenceModelException when the type is not a declared class.
        /// </summary>
        internal PersistentClass CheckPersistentClass(Type type, out int persistentClassId) {
            
            PersistentClass persistentClass = classes.Find(type);
            
            if (persistentClass == null)
                ThrowInvalidModelException();

            persistentClassId = persistentClass.Id;
            return persistentClass;
        }

        internal PersistentStructure CheckPersistentStructure(Type type, out int persistentStructureId) {

            PersistentStructure persistentStructure = structures.Find(type);

            if (persistentStructure == null)
                ThrowInvalidModelException();

            persistentStructureId = persistentStructure.Id;
            return persistentStructure;
        }

        internal PersistentClassCollection Classes {
            get { return classes; }
        }

        internal event EventHandler InitializingDataMembers;

        internal event EventHandler InitializedPersistentTypes;

        internal event EventHandler InitializingPersistentTypes;

        internal static int PlatformId {
            get { return TargetPlatform.NETFramework35Id; }
        }

        internal PersistentStructureCollection Structures {
            get { return structures; }
        }

        internal static void ThrowInvalidModelException() {
            throw new PersistenceModelException("The persistence model contains errors.");
        }

        #endregion


      
        #region Public methods and properties

        public Guid Guid {
            get { return this.guid; }
        }

        /// <summary>
        /// Returns the list of declared persisted fields for the given type.
        /// </summary>
        public FieldInfo[] GetPersistentFields(Type type) {

            PersistentType persistentType = GetPersistentType(type);

            if (persistentType == null)
                return new FieldInfo[0];

            var fieldList = new List<FieldInfo>();
            
            foreach (PersistentDataMember dataMember in persistentType.AllMembers) {

                if (dataMember is PersistentField)
                    fieldList.Add(((PersistentField)dataMember).FieldInfo);
            }

            return fieldList.ToArray();
        }

        /// <summary>
        /// Returns the list of declared persisted properties for the given type.
        /// </summary>
        public PropertyInfo[] GetPersistentProperties(Type type) {

            PersistentType persistentType = GetPersistentType(type);

            if (persistentType == null)
                return new PropertyInfo[0];

            var propertyList = new List<PropertyInfo>();

            foreach (PersistentDataMember dataMember in persistentType.AllMembers) {

                if (dataMember is PersistentProperty)
                    propertyList.Add(((PersistentProperty)dataMember).PropertyInfo);
            }

            return propertyList.ToArray();
        }

        /// <summary>
        /// Returns the persistent types listed in the persistence model.
        /// </summary>
        public Type[] GetPersistentTypes() {

            var typeList = new List<Type>();

            foreach (PersistentType persistentType in classes) {

                typeList.Add(persistentType.SystemType);
            }

            foreach (PersistentType persistentType in structures) {

                typeList.Add(persistentType.SystemType);
            }

            return typeList.ToArray();
        }

        #endregion
    }
}
