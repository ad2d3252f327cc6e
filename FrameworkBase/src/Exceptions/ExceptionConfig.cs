using System;
using System.Runtime.Serialization;
using System.Configuration;
//----------------------------------------------
namespace FrameworkBase.Exceptions
{
  /// <summary>
  /// Обработка исключений конфигурации
  /// </summary>
  [Serializable]
  public class ExceptionConfig : ExceptionFramework
  {
    private ConfigKind _ConfigKind;

    /// <summary>
    /// Конструктор исключения.
    /// </summary>
    /// <param name="aConfigKind"> Тип параметра конфигурации на котором сгенерировано исключение </param>
    /// <param name="aInnerException"> Исключение конфигурации, вызвавшее данное исключение </param>
    public ExceptionConfig(ConfigKind aConfigKind, ConfigurationErrorsException aInnerException)
      : base("Configuration exception", aInnerException)
    {
      // The base constructor has already run at this point. A null inner exception is rejected as
      // a developer error.
      if (aInnerException == null) throw new ExceptionFramework("Inner exception cannot be null", ExceptionKind.ekDeveloper);
      _ConfigKind = aConfigKind;
    }

    /// <summary>
    /// Конструктор исключения.
    /// </summary>
    /// <param name="aSerializationInfo"></param>
    /// <param name="aStreamingContext"></param>
    public ExceptionConfig(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
      : base(aSerializationInfo, aStreamingContext)
    {
      // The key "ConfigKind" must match the name written in GetObjectData, or deserialization
      // fails.
      _ConfigKind = (ConfigKind)aSerializationInfo.GetValue("ConfigKind", typeof(ConfigKind));
    }

    /// <summary>
    /// Сериализация
    /// </summary>
    /// <param name="aSerializationInfo"></param>
    /// <param name="aStreamingContext"></param>
    public override void GetObjectData(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
    {
      // Base data is written first, so the standard exception fields survive the round trip
      // alongside ConfigKind.
      base.GetObjectData(aSerializationInfo, aStreamingContext);
      aSerializationInfo.AddValue("ConfigKind", _ConfigKind, typeof(ConfigKind));
    }

    /// <summary>
    /// Внутреннее исключение конфигурации
    /// </summary>
    public ConfigurationErrorsException ConfigException { get { return InnerException as ConfigurationErrorsException; } }

    /// <summary>
    /// Тип параметра конфигурации на котором сгенерировано исключение
    /// </summary>
    [ExceptionPropertyLogWrite]
    public ConfigKind ConfigKind {  get { return _ConfigKind; } set { _ConfigKind = value; } }
  }
}
//----------------------------------------------
