/*
 * An exception type that adds nothing to Exception beyond its four constructors, including the
 * protected one that rebuilds an instance from SerializationInfo during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
  [Serializable]
  public class PersistenceModelException : Exception, ISerializable
  {
    public PersistenceModelException()
    {
    }

    public PersistenceModelException(string message) : base(message)
    {
    }

    public PersistenceModelException(string message, Exception innerException) : base(message, innerException)
    {
    }

    protected PersistenceModelException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
