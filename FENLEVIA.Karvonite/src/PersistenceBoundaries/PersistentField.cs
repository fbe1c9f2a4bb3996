/*
 * Binds a field entry from the persistence model's XML to a field declared on the declaring type,
 * found through reflection. The model is rejected when no such field exists or the field fails the
 * persistence rules. Instances are then read and written through that field.
 */
using System;
using System.Reflection;
using System.Xml.Linq;

namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
	internal sealed class PersistentField : PersistentDataMember
	{
		// Cached field details
		internal readonly FieldInfo FieldInfo;

		internal PersistentField(PersistentType declaringType, XElement element)
			: base(declaringType, element)
		{
			// Ensure the persistent field is declared
			this.FieldInfo = PersistenceModelHelper.GetDeclaredField(declaringType.SystemType, this.Name);
			if(this.FieldInfo == null)
			{
				PersistenceModel.ThrowInvalidModelException();
			}

			Type dummyType;
			PersistentFieldRejectReason errorKind = PersistenceRuleHelper.CanBePersistentField(this.FieldInfo, out dummyType);
			// Any reason other than None rejects the whole model, not just this field.
			if(errorKind != PersistentFieldRejectReason.None)
			{
				PersistenceModel.ThrowInvalidModelException();
			}

			// Identify member type
			this.SetType(this.FieldInfo.FieldType);
		}

		internal override object GetValue(object instance)
		{
			// Get the field value
			return this.FieldInfo.GetValue(instance);
		}

		/// <summary>
		/// Reflection assigns the field directly, so no property setter logic runs.
		/// </summary>
		internal override void SetValue(object instance, object value)
		{
			// Set the field value
			this.FieldInfo.SetValue(instance, value);
		}
	}
}
