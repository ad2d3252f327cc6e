using System;
using System.Runtime.Serialization;
using FrameworkBase.Exceptions;
using FrameworkBase.Collections;

namespace FrameworkBase.Business.JobManager
{
  /// <summary>
  /// Represents a task to run locally via the JobManager
  /// </summary>
  [Serializable]
  public abstract class TaskBase : ISerializable
  {

    #region Contructors

    /// <summary>
    /// Performs the task
    /// </summary>
    /// <param name="aJobParameters">Key/Pair list of parameters for the task</param>
    /// <param name="aTaskStatusParameters">Available status parameters</param>
    /// <returns>The result of the task</returns>
    public abstract TaskResult Execute(NameValueCollectionEx aJobParameters, TaskStatusParameterCollection aTaskStatusParameters);

    #endregion

    #region Implementations

    /// <summary>
    /// Each subclass writes its own state. For deserialization, a subclass also needs its own
    /// (SerializationInfo, StreamingContext) constructor, because this class has none to chain to.
    /// </summary>
    public abstract void GetObjectData(SerializationInfo info, StreamingContext context);
    #endregion

    /// <summary>
    /// Creates an instance of TaskBase
    /// </summary>
    protected TaskBase()
    {
    }

    /// <summary>
    /// Each concrete task supplies its own identifier.
    /// </summary>
    public abstract string ID { get; }
  }
}
